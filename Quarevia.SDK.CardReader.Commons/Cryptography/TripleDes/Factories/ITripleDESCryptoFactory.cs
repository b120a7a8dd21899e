/*
 * Declares a factory whose parameterless Create yields ITripleDESCrypto instances.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories
{
    public interface ITripleDESCryptoFactory
    {
        ITripleDESCrypto Create();
    }
}
