/*
 * Computes an 8-byte AES CMAC tag over a slice. GetK1K2 derives two subkeys from the key, using
 * lsl for the one-bit left shifts. The last block is masked with one of these subkeys, after
 * 0x80-then-zero padding when the slice is not block aligned. The buffer is then encrypted
 * starting from the caller's iv, and the final cipher block is written back through iv so calls
 * can chain.
 */
using System;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Cmac
{
    public class Cmac
    {
        public static byte[] GetCmacAes(byte[] keyValue, byte[] data, int offset, int length, ref byte[] iv)
        {
            var buffer = new byte[length];
            Array.Copy(data, offset, buffer, 0, length);

            var aes = new AesCryptoFactory().Create();
            aes.ImportKey(keyValue);
            aes.ImportIv(iv);
            var encryptor = aes.CreateEncryptor();

            byte[] k1, k2;
            GetK1K2(keyValue, out k1, out k2);

            // The key length serves as the block size: 20 bytes with a 16-byte key gives rest 4, a
            // 32-byte padded buffer with 0x80 at index 20, and the last block (indices 16 to 31)
            // XORed with K2.
            var rest = length % keyValue.Length;
            byte[] resultEncryption;

            if (rest != 0)
            {
                var paddedBuffer = new byte[length + keyValue.Length - rest];
                // Writing the marker before the copy still works, because the copy only fills
                // indices below length.
                paddedBuffer[length] = 0x80;
                Array.Copy(buffer, 0, paddedBuffer, 0, length);

                var i = paddedBuffer.Length - keyValue.Length;
                for (var j = 0; j < keyValue.Length; j++)
                {
                    paddedBuffer[i + j] ^= k2[j];
                }

                resultEncryption = encryptor.TransformFinalBlock(paddedBuffer, 0, paddedBuffer.Length);
            }
            else
            {
                var j = buffer.Length - keyValue.Length;
                for (var i = 0; i < keyValue.Length; i++)
                {
                    buffer[j + i] ^= k1[i];
                }
                resultEncryption = encryptor.TransformFinalBlock(buffer, 0, buffer.Length);
            }

            // The full last cipher block becomes the new iv, while the returned tag is only its
            // first 8 bytes.
            iv = new byte[16];
            Array.Copy(resultEncryption, resultEncryption.Length - 16, iv, 0, 16);
            var mac = new byte[8];
            Array.Copy(resultEncryption, resultEncryption.Length - 16, mac, 0, 8);
            return mac;
        }

        static void GetK1K2(byte[] sessionKey, out byte[] k1, out byte[] k2)
        {
            var keyLen = sessionKey.Length;
            var recursionVector = keyLen == 8 ? (byte)0x1B : (byte)0x87;
            var encryptionVector = new byte[keyLen];
            var aes = new AesCryptoFactory().Create();
            aes.ImportIv(encryptionVector);
            aes.ImportKey(sessionKey);
            var encryptor = aes.CreateEncryptor();
            // With a zero IV, encrypting one zero block yields the raw block encryption of zero,
            // the starting value for both subkeys.
            var block0 = encryptor.TransformFinalBlock(new byte[keyLen], 0, keyLen);
            k1 = new byte[keyLen];

            Array.Copy(block0, k1, keyLen);

            // The top bit is read before shifting because it is the bit shifted out, and it
            // decides whether the constant is XORed into the low byte.
            var tag = (block0[0] & 0x80) != 0;
            lsl(k1, keyLen);
            if (tag)
            {
                k1[keyLen - 1] ^= recursionVector;
            }
            k2 = new byte[keyLen];
            Array.Copy(k1, k2, keyLen);

            tag = (k1[0] & 0x80) != 0;
            lsl(k2, keyLen);
            if (tag)
            {
                k2[keyLen - 1] ^= recursionVector;
            }
        }

        static void lsl(byte[] data, int len)
        {
            for (byte i = 0; i < len - 1; i++)
            {
                data[i] = (byte)((data[i] << 1) | (data[i + 1] >> 7));
            }
            data[len - 1] <<= 1;
        }
    }
}
