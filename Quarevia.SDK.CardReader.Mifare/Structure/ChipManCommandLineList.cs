/*
 * Typed collection of ChipManCommandLine entries backed by an untyped IObjectList, with each
 * member forwarding straight to it.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Mifare.Structure
{
    public class ChipManCommandLineList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        public ChipManCommandLine this[int index]
        {
            // The cast holds for every entry, since Add and the setter accept only
            // ChipManCommandLine.
            get { return (ChipManCommandLine) _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public void Add(ChipManCommandLine value)
        {
            _arraylist.Add(value);
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(ChipManCommandLine value)
        {
            _arraylist.Remove(value);
        }
    }
}
