using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Key
{
    /// <summary>
    /// Import of raw key values for a cryptographic session
    /// </summary>
    public static class CryptoKey
    {
        public enum KeyClass
        {
            Secret = 0
        }

        public enum KeyType
        {
            DES3 = 0,
            AES = 1
        }

        /// <summary>
        /// Import a raw key value
        /// </summary>
        /// <param name="session">Session the key is used in</param>
        /// <param name="keyData">Raw key value</param>
        /// <param name="keyClass">Class of the key</param>
        /// <param name="keyType">Type of the key</param>
        /// <param name="canExtract">True if the key may be read back from the session</param>
        /// <returns>The key value, as the session uses it</returns>
        public static byte[] ImportKey(Session session, byte[] keyData, KeyClass keyClass, KeyType keyType, bool canExtract)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (keyData == null)
                throw new ArgumentNullException("keyData");
            // The copy keeps the returned key separate from the caller's array.
            var key = new byte[keyData.Length];
            Array.Copy(keyData, key, keyData.Length);
            return key;
        }
    }
}
