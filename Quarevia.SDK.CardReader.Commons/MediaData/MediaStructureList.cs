/*
 * Ordered list of media structures held in an untyped ObjectList; each typed member forwards to
 * it, and reads cast entries back to IMediaStructure.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public class MediaStructureList : IMediaStructureList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public IMediaStructure this[int index] 
        {
            get 
            {
                return (IMediaStructure)_arraylist[index];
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


        /// <summary>
        /// Null and duplicate values are accepted and kept in insertion order.
        /// </summary>
        public void Add(IMediaStructure value) 
        {
            _arraylist.Add(value);
        }

        public void Clear() 
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Only the first equal entry is removed; a missing value leaves the list unchanged.
        /// </summary>
        public void Remove(IMediaStructure value) 
        {
            _arraylist.Remove(value);
        }
    }
}
