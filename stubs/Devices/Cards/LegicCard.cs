// Stand-in for a LEGIC prime or LEGIC advant transponder: a UID and a memory holding segments, each with a stamp,
// its data and its access rights (write protection, write condition, read disable), as a LEGIC reader sees them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarevia.Stubs.Devices.Cards
{
    /// <summary>One segment of a LEGIC transponder.</summary>
    public class LegicSegment
    {
        /// <summary>Bytes a segment takes besides its stamp and data (segment header).</summary>
        public const int HeaderLength = 5;

        public LegicSegment(byte type, byte[] stamp, byte[] data)
        {
            Type = type;
            Stamp = stamp ?? new byte[0];
            Data = data ?? new byte[0];
        }

        /// <summary>Segment number on the card (1 = first segment); set by the card.</summary>
        public int Number { get; internal set; }

        /// <summary>Segment type (0x40 data segment, 0x50 access segment, ...).</summary>
        public byte Type { get; set; }

        /// <summary>The stamp; its length is the organisation level.</summary>
        public byte[] Stamp { get; }

        /// <summary>The segment data (addresses are offsets into it).</summary>
        public byte[] Data { get; }

        /// <summary>WRP: count of data bytes from the start that are write protected.</summary>
        public int WriteProtection { get; set; }

        /// <summary>WRC: count of stamp bytes a reader must know to write the protected bytes.</summary>
        public byte WriteCondition { get; set; }

        /// <summary>RD: the data can only be read by a reader that selected the segment by its stamp.</summary>
        public bool ReadDisabled { get; set; }

        /// <summary>Encryption of the data (0 = none).</summary>
        public byte Crypt { get; set; }

        /// <summary>Bytes the segment takes in the card memory.</summary>
        public int Length
        {
            get { return HeaderLength + Stamp.Length + Data.Length; }
        }

        /// <summary>Whether the segment's stamp starts with the given bytes.</summary>
        public bool Matches(byte[] stamp)
        {
            return stamp.Length <= Stamp.Length && stamp.SequenceEqual(Stamp.Take(stamp.Length));
        }

        /// <summary>Whether a reader that selected the segment knowing <paramref name="stampKnown"/> stamp bytes may read it.</summary>
        public bool CanRead(int stampKnown)
        {
            return !ReadDisabled || stampKnown > 0;
        }

        /// <summary>Whether a reader knowing <paramref name="stampKnown"/> stamp bytes may write from <paramref name="address"/>.</summary>
        public bool CanWrite(int address, int stampKnown)
        {
            return address >= WriteProtection || stampKnown >= Math.Max((int)WriteCondition, 1);
        }

        /// <summary>Reads <paramref name="length"/> bytes from <paramref name="address"/>; null when outside the segment.</summary>
        public byte[] Read(int address, int length)
        {
            if (address < 0 || length < 0 || address + length > Data.Length)
            {
                return null;
            }
            var data = new byte[length];
            Array.Copy(Data, address, data, 0, length);
            return data;
        }

        /// <summary>Writes the bytes at <paramref name="address"/>; false when they do not fit in the segment.</summary>
        public bool Write(int address, byte[] data)
        {
            if (address < 0 || address + data.Length > Data.Length)
            {
                return false;
            }
            Array.Copy(data, 0, Data, address, data.Length);
            return true;
        }
    }

    /// <summary>A LEGIC prime (MIM) or LEGIC advant transponder.</summary>
    public class LegicCard
    {
        private readonly List<LegicSegment> _segments = new List<LegicSegment>();

        /// <param name="uid">Serial number (4 bytes for prime, 4 or 7 for advant).</param>
        /// <param name="advant">LEGIC advant (ISO 14443) rather than LEGIC prime.</param>
        /// <param name="capacity">Memory for segments in bytes (prime MIM1024: 1024).</param>
        public LegicCard(byte[] uid, bool advant, int capacity = 1024)
        {
            Uid = uid;
            Advant = advant;
            Capacity = capacity;
        }

        public byte[] Uid { get; }

        public bool Advant { get; }

        /// <summary>LEGIC advant on ISO 15693 rather than ISO 14443.</summary>
        public bool Iso15693 { get; set; }

        public int Capacity { get; }

        /// <summary>The segments in card order.</summary>
        public IReadOnlyList<LegicSegment> Segments
        {
            get { return _segments; }
        }

        /// <summary>Free memory in bytes.</summary>
        public int Free
        {
            get { return Capacity - _segments.Sum(s => s.Length); }
        }

        /// <summary>MCC: the CRC-8 (polynomial 0x63, preset 0x55) of the UID that LEGIC prime cards carry.</summary>
        public byte Mcc
        {
            get
            {
                int crc = 0x55;
                foreach (var b in Uid)
                {
                    crc ^= b;
                    for (int i = 0; i < 8; i++)
                    {
                        crc = (crc & 0x80) != 0 ? ((crc << 1) ^ 0x63) & 0xFF : (crc << 1) & 0xFF;
                    }
                }
                return (byte)crc;
            }
        }

        /// <summary>Segment with the given number, or null.</summary>
        public LegicSegment Segment(int number)
        {
            return number >= 1 && number <= _segments.Count ? _segments[number - 1] : null;
        }

        /// <summary>First segment from number <paramref name="from"/> on whose stamp starts with <paramref name="stamp"/>; null if none.</summary>
        public LegicSegment Search(int from, byte[] stamp)
        {
            return _segments.FirstOrDefault(s => s.Number >= from && s.Matches(stamp ?? new byte[0]));
        }

        /// <summary>Adds a segment at the end of the memory; false when there is not enough free memory.</summary>
        public bool Add(LegicSegment segment)
        {
            if (segment.Length > Free)
            {
                return false;
            }
            _segments.Add(segment);
            segment.Number = _segments.Count;
            return true;
        }

        /// <summary>Deletes the segment with the given number; the following segments move up.</summary>
        public bool Delete(int number)
        {
            var segment = Segment(number);
            if (segment == null)
            {
                return false;
            }
            _segments.Remove(segment);
            for (int i = 0; i < _segments.Count; i++)
            {
                _segments[i].Number = i + 1;
            }
            return true;
        }
    }
}
