/*
 * Implements the internal IMediaConfigurationList by storing IMediaConfiguration objects in order
 * over a private IObjectList. MediaConfigurationListWrapper fills it through Add, and
 * MediaInformation creates an empty one when it is given null.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    internal class MediaConfigurationList : IMediaConfigurationList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public IMediaConfiguration this[int index]
        {
            get
            {
                // Entries arrive only through the typed Add and setter, hence this cast.
                return (IMediaConfiguration)_arraylist[index];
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

        public void Add(IMediaConfiguration value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(IMediaConfiguration value)
        {
            _arraylist.Remove(value);
        }
    }
}
