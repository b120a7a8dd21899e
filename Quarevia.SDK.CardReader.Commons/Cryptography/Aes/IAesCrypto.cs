/*
 * Declares an AES helper that takes a key and an IV through import methods and hands out encryptor
 * and decryptor transform services.
 */
using Quarevia.SDK.CardReader.Commons.Cryptography;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes
{
    public interface IAesCrypto
    {
        void ImportKey(byte[] key);

        void ImportIv(byte[] iv);

        ICryptoTransformService CreateEncryptor();

        ICryptoTransformService CreateDecryptor();
    }
}
