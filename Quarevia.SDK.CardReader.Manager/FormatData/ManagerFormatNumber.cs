/*
 * Holds the three settings that FormatMediaDataNumber reads: Base is the encoding of the bytes,
 * Endian is their byte order, and InputBase sets how the digits of a text value are read or
 * produced.
 */
namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    /// <summary>
    /// Format of a number on the media.
    /// </summary>
    public class ManagerFormatNumber
    {
        public ManagerBaseNumber Base { get; set; }
        public ManagerFormatEndian Endian { get; set; }
        public ManagerBaseNumber InputBase { get; set; }

        public ManagerFormatNumber(ManagerBaseNumber baseNumber, ManagerFormatEndian endian, ManagerBaseNumber inputBase)
        {
            Base = baseNumber;
            Endian = endian;
            InputBase = inputBase;
        }
    }
}
