/*
 * Carries the data that ICommandSet2000.GetSegmentInfoExtended returns, as plain settable
 * properties with no validation. Stamp is an array reference, so anyone holding the same instance
 * shares its contents.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    /// <summary>
    /// Extended segment information
    /// </summary>
    public class SegInfoExt
    {
        public ushort SegmentLength { get; set; }
        public bool LastSegment { get; set; }
        public SegmentType SegmentType { get; set; }
        public bool CanRead { get; set; }
        public bool Free { get; set; }
        public bool Ole { get; set; }
        public byte Fl { get; set; }
        public ushort DataLength { get; set; }
        public ushort Wrp { get; set; }
        public byte Wrc { get; set; }
        public byte Ol { get; set; }
        public bool Rd { get; set; }
        public byte[] Stamp { get; set; }

    }
}
