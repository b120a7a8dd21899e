using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Crc32
{
    public class Crc32
    {
        /// <summary>
        /// CRC32 of the DESFire EV1 (polynomial EDB88320 reflected, preset FFFFFFFF, no final XOR), little endian
        /// </summary>
        public static byte[] ComputeCrc32(byte[] data, int offset, int length)
        {
            // The register is preset to FFFFFFFF and there is no final XOR. An empty range (length
            // 0) therefore yields FF FF FF FF.
            UInt32 crcValue = 0xFFFFFFFF;

            // offset + length must not go past the end of data.
            for (var i = offset; i < offset + length; ++i)
            {
                crcValue ^= data[i];
                for (var bit = 0; bit < 8; bit++)
                    crcValue = (crcValue & 1) != 0 ? (crcValue >> 1) ^ 0xEDB88320 : crcValue >> 1;
            }

            // Little-endian order: 0x12345678 gives 78 56 34 12.
            return new[] { (byte)(crcValue & 0xff), (byte)((crcValue >> 8) & 0xff), (byte)((crcValue >> 16) & 0xff), (byte)((crcValue >> 24) & 0xff) };
        }
    }
}
