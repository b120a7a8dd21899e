/*
 * Computes a 16-bit CRC over a slice, one byte at a time without a table, starting from a
 * caller-chosen preset value.
 */
using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Crc16
{
    public class Crc16
    {
        public static byte[] ComputeCrc16(byte[] data, int offset, int length, UInt16 presetValue)
        {
            var crcValue = presetValue;

            for (var i = offset; i < offset + length; ++i)
                UpdateCrc16(data[i], ref crcValue);

            // The register is returned low byte first, so 0x1234 becomes { 0x34, 0x12 }.
            return new[] { (byte)(crcValue & 0xff), (byte)((crcValue >> 8) & 0xff) };
        }

        static void UpdateCrc16(Byte data, ref UInt16 crc)
        {
            data = (Byte)(data ^ (Byte)(crc & 0xff));
            data = (Byte)(data ^ (Byte)(data << 4));

            crc = (UInt16)(((UInt16)(crc >> 8) ^ (UInt16)(data << 8)) ^ (UInt16)(data << 3) ^ (UInt16)(data >> 4));
        }
    }
}
