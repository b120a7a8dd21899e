/*
 * Backs each list type in this code with a List<object> and adds nothing but the IObjectList
 * interface. Indexing outside 0 to Count-1 throws ArgumentOutOfRangeException. Remove deletes the
 * first item equal to the argument and silently ignores an absent value.
 */
using System.Collections.Generic;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    internal class ObjectList : Contracts.Utils.IObjectList
    {
        private readonly List<object> _arraylist = new List<object>();

        public object this[int index]
        {
            get { return _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(object value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(object value)
        {
            _arraylist.Remove(value);
        }
    }
}
