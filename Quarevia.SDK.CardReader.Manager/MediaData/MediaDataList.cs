/*
 * Implements the internal IMediaDataList by storing IMediaData entries in insertion order over a
 * private IObjectList. Count, indexing, adding and removal all forward straight to that list.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    internal class MediaDataList : IMediaDataList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public IMediaData this[int index]
        {
            get
            {
                // Only the typed Add and setter write to the private list, so the stored items
                // come back as IMediaData.
                return (IMediaData)_arraylist[index];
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

        public void Add(IMediaData mediaData)
        {
            _arraylist.Add(mediaData);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(IMediaData mediaData)
        {
            _arraylist.Remove(mediaData);
        }
    }
}
