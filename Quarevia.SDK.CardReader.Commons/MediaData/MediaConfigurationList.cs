/*
 * Keeps an ordered list of media configurations in an untyped ObjectList and exposes it through
 * typed members that cast entries back to IMediaConfiguration on read; Add, Clear, Remove and
 * Count forward straight to the inner list.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public class MediaConfigurationList : IMediaConfigurationList
    {

        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Adds each given configuration in argument order; calling it with no arguments, as
        /// MediaInformation does, gives an empty list.
        /// </summary>
        public MediaConfigurationList(params IMediaConfiguration[] mediaConfigurations)
        {
            foreach (var mediaConfiguration in mediaConfigurations)
            {
                Add(mediaConfiguration);
            }
        }

        public IMediaConfiguration this[int index] 
        {
            get 
            {
                return (IMediaConfiguration)_arraylist[index];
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
            // Only the first equal entry is removed, and an absent value is ignored.
            _arraylist.Remove(value);
        }
    }
}
