/*
 * Public typed list of strings kept in an ObjectList, in insertion order, with null and duplicates
 * allowed. Remove deletes the first string with equal contents, because string equality compares
 * characters, and it ignores values that are not present.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    public class ManagerStringList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public string this[int index]
        {
            get { return (string) _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(string value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(string value)
        {
            _arraylist.Remove(value);
        }
    }
}
