/*
 * Holds one TXP data segment, as filled in by TxpDataSegmentListParser, and a typed list of such
 * segments backed by an untyped ObjectList.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.Structure
{
    public class TxpDataSegment
    {
        public byte Type { get; set; }

        public short DataLength { get; set; }

        public byte SegmentNumber { get; set; }

        public byte OrganisationLevel { get; set; }

        public byte DataWriteProtection { get; set; }

        public byte Crypt { get; set; }

        public byte WriteCondition { get; set; }

        public byte ReadDisable { get; set; }

        /// <summary>
        /// The parser sizes Stamp to OrganisationLevel and leaves a 0 byte for each stamp line it
        /// skips.
        /// </summary>
        public byte[] Stamp { get; set; }

        /// <summary>
        /// Filled from the S_DATA entries, so it can be empty even when DataLength is not zero.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class TxpDataSegmentList
    {

        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Casts entries back on read; an index outside 0..Count-1 throws from the inner list.
        /// </summary>
        public TxpDataSegment this[int index] 
        {
            get 
            {
                return (TxpDataSegment)_arraylist[index];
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


        public void Add(TxpDataSegment value) 
        {
            _arraylist.Add(value);
        }

        public void Clear() 
        {
            _arraylist.Clear();
        }

        public void Remove(TxpDataSegment value) 
        {
            _arraylist.Remove(value);
        }
    }
}
