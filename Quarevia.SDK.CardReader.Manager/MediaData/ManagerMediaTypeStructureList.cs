/*
 * Holds the ManagerMediaTypeStructure parts of a ManagerMediaStructure in order, over a private
 * ObjectList typed as the concrete class rather than the interface. Each member forwards directly
 * to it.
 */
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaTypeStructureList contains media type structures
    /// </summary>
    public class ManagerMediaTypeStructureList
    {
        private readonly ObjectList _arraylist = new ObjectList();

        public ManagerMediaTypeStructure this[int index]
        {
            get
            {
                return (ManagerMediaTypeStructure)_arraylist[index];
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

        public void Add(ManagerMediaTypeStructure value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerMediaTypeStructure value)
        {
            _arraylist.Remove(value);
        }

        public ManagerMediaTypeStructureList(params ManagerMediaTypeStructure[] managerMediaTypeStructures)
        {
            // An empty params array leaves the list empty; otherwise each structure is appended in
            // argument order, so the first argument is the first file's structure.
            foreach (ManagerMediaTypeStructure structure in managerMediaTypeStructures)
            {
                Add(structure);
            }
        }
    }
}
