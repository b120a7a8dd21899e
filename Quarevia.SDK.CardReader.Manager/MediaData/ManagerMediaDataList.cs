/*
 * Holds ManagerMediaData entries in an ordered, zero-indexed list backed by a private ObjectList
 * seen through IObjectList. Every member passes straight through, so order and count are whatever
 * Add, Remove and Clear leave.
 */
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaDataList contains as much MediaData as the Media card has structures
    /// </summary>
    public class ManagerMediaDataList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ManagerMediaData this[int index]
        {
            get
            {
                // Items reach the private list only through the typed Add and setter, so the cast
                // returns the stored ManagerMediaData.
                return (ManagerMediaData)_arraylist[index];
            }
            set
            {
                _arraylist[index] = value;
            }
        }
        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(ManagerMediaData value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerMediaData value)
        {
            _arraylist.Remove(value);
        }
    }
}
