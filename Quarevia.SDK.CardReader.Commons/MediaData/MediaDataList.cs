/*
 * Ordered list of media data items stored in an untyped ObjectList; the typed members forward each
 * call and cast entries back to IMediaData when read.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public class MediaDataList : IMediaDataList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// An index outside 0..Count-1 throws from the inner List&lt;object&gt;, for both get and
        /// set.
        /// </summary>
        public IMediaData this[int index] 
        {
            get 
            {
                return (IMediaData)_arraylist[index];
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


        public void Add(IMediaData value) 
        {
            _arraylist.Add(value);
        }

        public void Clear() 
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Removes only the first entry equal to value; nothing happens if it is absent.
        /// </summary>
        public void Remove(IMediaData value) 
        {
            _arraylist.Remove(value);
        }
    }
}
