using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    internal class MediaStructureList : IMediaStructureList
    {
        /// <summary>
        /// Only IMediaStructure values can be stored through this class's members, so the getter's
        /// cast holds. Nulls are not checked before adding.
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Retrieve the MediaStructure at the specified index. 
        /// </summary>
        /// <param name="index">Index to use</param>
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

        /// <summary>
        ///Returns number of IMediaStructures.
        /// </summary>
        public int Count
        {
            get { return _arraylist.Count; }
        }

        /// <summary>
        /// Add a media structure at the end of the list 
        /// </summary>
        /// <param name="value">structure to add</param>
        public void Add(IMediaStructure value)
        {
            _arraylist.Add(value);
        }

        /// <summary>
        /// Remove all media structures from the list
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove the specified media structure from the list
        /// </summary> 
        /// <param name="value">structure to remove</param>
        public void Remove(IMediaStructure value)
        {
            _arraylist.Remove(value);
        }

        /// <summary>
        /// With no arguments the list starts empty, and items keep argument order. An explicitly
        /// passed null array makes the foreach throw NullReferenceException. Null items are added
        /// unchanged.
        /// </summary>
        public MediaStructureList(params IMediaStructure [] mediaStructures)
        {
            foreach (IMediaStructure structure in mediaStructures)
            {
                Add(structure);
            }
        }
    }
}
