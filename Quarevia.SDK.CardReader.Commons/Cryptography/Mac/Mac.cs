/*
 * Computes a 4-byte triple-DES CBC MAC. The slice is zero padded to 8-byte blocks, and each block
 * is XORed with the previous cipher block, or with zeros at first, then encrypted. The first 4
 * bytes of the last cipher block form the MAC.
 */
using System;
using Quarevia.SDK.CardReader.Commons.Cryptography.Padding;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Mac
{
    public class Mac
    {
        public static byte[] GetMacTripleDes(byte[] keyValue, byte[] data, int offset, int length)
        {
            var paddedData = Padding.Padding.Add(data, offset, length, 8);

            ITripleDESCrypto tripleDes = new TripleDESCryptoFactory().Create();
            tripleDes.ImportKey(keyValue);
            var result = new byte[paddedData.Length];
            var encryptor = tripleDes.CreateEncryptor();

            var start = new byte[8];
            var xor = new byte[8];

            for (var i = 0; i < paddedData.Length / 8; i++)
            {
                for (var j = 0; j < 8; j++)
                {
                    xor[j] = (byte) (paddedData[8 * i + j] ^ start[j]);
                }
                // Chaining is done here by hand, with one block per TransformFinalBlock call, so
                // each encryption sees only the already XORed block.
                start = encryptor.TransformFinalBlock(xor, 0, 8);
                Array.Copy(start, 0, result, 8*i, 8);
            }

            var mac = new byte[4];
            Array.Copy(result, result.Length - 8, mac, 0, 4);
            return mac;
        }
    }
}
