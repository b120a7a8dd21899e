/*
 * Contract-side string list kept in an ObjectList, in insertion order. Contains compares with ==,
 * an ordinal, case-sensitive match that also finds a stored null when asked for null. Remove goes
 * through List<object>.Remove, which also compares string contents, and deletes only the first
 * match.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    internal class StringList : IStringList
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


        public bool Contains(string value)
        {
            for (int i = 0; i < _arraylist.Count; i++)
            {
                if ((string) _arraylist[i] == value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
