/*
 * Keeps media type data in an untyped object list. Every read casts back to IMediaTypeData, and
 * the only writes (Add and the indexer setter) accept just that type, so the casts hold.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public class MediaTypeDataList : IMediaTypeDataList
    {
        private readonly IObjectList _arraylist = new ObjectList();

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

        public int Count 
        {
            get 
            {
                return _arraylist.Count;
            }
        }


        public void Add(IMediaTypeData value) 
        {
            _arraylist.Add(value);
        }

        public void Clear() 
        {
            _arraylist.Clear();
        }

        public void Remove(IMediaTypeData value) 
        {
            _arraylist.Remove(value);
        }
    }
}
