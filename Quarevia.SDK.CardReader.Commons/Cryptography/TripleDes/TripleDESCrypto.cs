/*
 * Holds a Triple DES key and hands out unpadded ECB encryptors and decryptors for it. ImportKey
 * must run first, since both factories pass the stored key to the platform.
 */
using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes
{
    /// <summary>
    /// Triple DES block cipher (ECB, no padding), handed on to System.Security.Cryptography.TripleDES.
    /// An 8 bytes key is single DES (K1 = K2 = K3).
    /// </summary>
    public class TripleDESCrypto : ITripleDESCrypto
    {
        byte[] _key;

        public void ImportKey(byte[] key)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            // An 8-byte key K is doubled to 16 bytes, K followed by K, which as two-key Triple DES
            // acts as single DES; any other length is copied unchanged.
            _key = new byte[key.Length == 8 ? 16 : key.Length];
            Array.Copy(key, 0, _key, 0, key.Length);
            if (key.Length == 8)
                Array.Copy(key, 0, _key, 8, 8);
        }

        public ICryptoTransformService CreateEncryptor()
        {
            // Only the configured TripleDES object is disposed here; the transform it created is
            // returned inside the service.
            using (var tripleDes = Create())
                return new CryptoTransformService(new SystemCryptoTransform(tripleDes.CreateEncryptor(_key, null)));
        }

        public ICryptoTransformService CreateDecryptor()
        {
            using (var tripleDes = Create())
                return new CryptoTransformService(new SystemCryptoTransform(tripleDes.CreateDecryptor(_key, null)));
        }

        static System.Security.Cryptography.TripleDES Create()
        {
            var tripleDes = System.Security.Cryptography.TripleDES.Create();
            // With no padding, input must be whole 8-byte blocks, e.g. 16 bytes gives two blocks.
            tripleDes.Mode = System.Security.Cryptography.CipherMode.ECB;
            tripleDes.Padding = System.Security.Cryptography.PaddingMode.None;
            return tripleDes;
        }
    }
}
