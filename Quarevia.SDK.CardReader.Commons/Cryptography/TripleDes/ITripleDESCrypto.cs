/*
 * Declares a Triple DES helper that imports a key and creates encryptor and decryptor services;
 * unlike the AES helper, it has no IV import.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes
{
    public interface ITripleDESCrypto
	{
        void ImportKey(byte[] key);

        ICryptoTransformService CreateEncryptor();

        ICryptoTransformService CreateDecryptor();
    }
}
