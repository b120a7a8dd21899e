using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    internal class MediaTypeStructureList : IMediaTypeStructureList
    {
        /// <summary>
        /// Only IMediaTypeStructure values can be stored through this class's members, so the
        /// getter's cast holds.
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Retrieve the IMediaTypeStructure at the specified index. 
        /// </summary>
        /// <param name="index">Index to use</param>
        public IMediaTypeStructure this[int index]
        {
            get
            {
                return (IMediaTypeStructure)_arraylist[index];
            }
            set
            {
                _arraylist[index] = value;
            }
        }

        /// <summary>
        ///Returns number of IMediaTypeStructures.
        /// </summary>
        public int Count
        {
            get { return _arraylist.Count; }
        }

        /// <summary>
        /// Add a media type structure at the end of the list 
        /// </summary>
        /// <param name="mediaTypeStructure">MediaTypeStructure to add</param>
        public void Add(IMediaTypeStructure mediaTypeStructure)
        {
            _arraylist.Add(mediaTypeStructure);
        }

        /// <summary>
        /// Remove all media type structures from the list
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove the specified media type structure from the list
        /// </summary> 
        /// <param name="mediaTypeStructure">MediaTypeStructure to remove</param>
        public void Remove(IMediaTypeStructure mediaTypeStructure)
        {
            _arraylist.Remove(mediaTypeStructure);
        }

        /// <summary>
        /// With no arguments the list starts empty, and items keep argument order. An explicitly
        /// passed null array makes the foreach throw NullReferenceException. Null items are added
        /// unchanged.
        /// </summary>
        public MediaTypeStructureList(params IMediaTypeStructure [] mediaTypeStructures)
        {
            foreach (IMediaTypeStructure structure in mediaTypeStructures)
            {
                Add(structure);
            }
        }
    }
}
