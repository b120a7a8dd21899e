/*
 * Selects whether a transform encrypts (0) or decrypts (1).
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes
{
    internal enum RijndaelManagedTransformMode
    {
        Encrypt = 0,
        Decrypt = 1
    }
}
