/*
 * Holds ManagerMediaStructure entries in insertion order over a private IObjectList, and every
 * member forwards to it. The params constructor lets a caller build a filled list in one call.
 */
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaStructureList contains as much MediaStructure as the Media has structures
    /// </summary>
    public class ManagerMediaStructureList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ManagerMediaStructure this[int index]
        {
            get
            {
                return (ManagerMediaStructure)_arraylist[index];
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

        public void Add(ManagerMediaStructure value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ManagerMediaStructure value)
        {
            _arraylist.Remove(value);
        }

        public ManagerMediaStructureList(params ManagerMediaStructure[] mediaStructures)
        {
            // With no arguments, params supplies an empty array and the list starts empty;
            // otherwise the structures are added in argument order, so index 0 is the first
            // argument.
            foreach (ManagerMediaStructure structure in mediaStructures)
            {
                Add(structure);
            }
        }
    }
}
