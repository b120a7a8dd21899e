/*
 * Zero pads a slice up to a multiple of blockSize, and aligned slices get no extra block, so 13
 * bytes with block 8 become 16.
 */
using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Padding
{
    public class Padding
    {
        public static byte[] Add(byte[] data, int position, int dataLength, int blockSize)
        {
            var rest = dataLength % blockSize;
            var ret = rest == 0 ? new byte[dataLength] : new byte[dataLength + blockSize - rest];

            Array.Copy(data, position, ret, 0, dataLength);
            return ret;
        }
    }
}
