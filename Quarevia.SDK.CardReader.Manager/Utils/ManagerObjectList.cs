/*
 * Public untyped list kept in an ObjectList. Any object, null included, can be stored, and items
 * stay in insertion order. Remove drops only the first item equal to the argument and does nothing
 * if none is found.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    public class ManagerObjectList
    {
        private readonly IObjectList _arraylist = new ObjectList();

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
