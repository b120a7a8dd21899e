/*
 * Typed list of reader state values kept in an ObjectList that can also be walked with a
 * non-generic foreach.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;
using ObjectList = Quarevia.SDK.CardReader.Manager.Utils.ObjectList;

namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    public class ManagerStateOfCardReaderList : System.Collections.IEnumerable
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ManagerStateOfCardReader this[int index]
        {
            get { return (ManagerStateOfCardReader) _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(ManagerStateOfCardReader value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerStateOfCardReader value)
        {
            _arraylist.Remove(value);
        }

        /// <summary>
        /// The iterator runs lazily and re-reads Count on each step without checking for changes.
        /// Removing items during a foreach therefore does not throw but can skip entries. Each item
        /// comes out as object and needs a cast back to ManagerStateOfCardReader.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            for (var i = 0; i < _arraylist.Count; i++)
            {
                yield return _arraylist[i];
            }
        }
    }
}
