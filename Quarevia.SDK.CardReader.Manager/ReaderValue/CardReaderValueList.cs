/*
 * Internal typed list of ICardReaderValue entries kept in insertion order in an ObjectList. Remove
 * drops the first entry that compares equal to the argument and ignores values that are not
 * present. An index outside 0 to Count-1 throws from the underlying List<object>.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;
using ObjectList = Quarevia.SDK.CardReader.Manager.Utils.ObjectList;

namespace Quarevia.SDK.CardReader.Manager.ReaderValue
{
    internal class CardReaderValueList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ICardReaderValue this[int index]
        {
            get { return (ICardReaderValue) _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(ICardReaderValue value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ICardReaderValue value)
        {
            _arraylist.Remove(value);
        }
    }
}
