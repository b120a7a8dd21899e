using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    internal class MediaTypeDataList : IMediaTypeDataList
    {
        /// <summary>
        /// Only IMediaTypeData values can be stored through this class's members, so the getter's
        /// cast holds.
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Retrieve the MediaTypeData at the specified index. 
        /// </summary>
        /// <param name="index">Index to use</param>
        public IMediaTypeData this[int index]
        {
            get
            {
                return (IMediaTypeData)_arraylist[index];
            }
            set
            {
                _arraylist[index] = value;
            }
        }

        /// <summary>
        ///Returns number of IMediaTypeDatas.
        /// </summary>
        public int Count
        {
            get { return _arraylist.Count; }
        }

        /// <summary>
        /// Add a media type data at the end of the list 
        /// </summary>
        /// <param name="mediaTypeData">structure to add</param>
        public void Add(IMediaTypeData mediaTypeData)
        {
            // The entry is stored without a null check, so a later indexer read can return null.
            _arraylist.Add(mediaTypeData);
        }

        /// <summary>
        /// Remove all media type data from the list
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove the specified media type data from the list
        /// </summary> 
        /// <param name="mediaTypeData">structure to remove</param>
        public void Remove(IMediaTypeData mediaTypeData)
        {
            _arraylist.Remove(mediaTypeData);
        }
    }
}
