/*
 * Typed list of reader configurations kept in an ObjectList, which wraps a List<object>. Items
 * stay in insertion order, and an index outside 0 to Count-1 throws from the underlying list.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;
using ObjectList = Quarevia.SDK.CardReader.Manager.Utils.ObjectList;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    public class ManagerReaderConfigurationList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ManagerReaderConfiguration this[int index]
        {
            get { return (ManagerReaderConfiguration) _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(ManagerReaderConfiguration value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerReaderConfiguration value)
        {
            // Removes only the first match, compared by reference because the class does not
            // override Equals; a value that is not in the list is ignored.
            _arraylist.Remove(value);
        }
    }
}
