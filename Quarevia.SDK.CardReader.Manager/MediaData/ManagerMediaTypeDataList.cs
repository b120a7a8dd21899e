/*
 * Stores ManagerMediaTypeData entries in insertion order over a private IObjectList, forwarding
 * each member to it. The order matters to ManagerMediaData, whose MediaTypeDatas lists the first
 * file's data before the following files'.
 */
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaTypeDataList contains as MediaTypeData list.
    /// </summary>
    public class ManagerMediaTypeDataList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ManagerMediaTypeData this[int index]
        {
            get
            {
                // Only the typed Add and setter write to the list, so the cast gives back the
                // stored ManagerMediaTypeData.
                return (ManagerMediaTypeData)_arraylist[index];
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

        public void Add(ManagerMediaTypeData value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerMediaTypeData value)
        {
            _arraylist.Remove(value);
        }
    }
}
