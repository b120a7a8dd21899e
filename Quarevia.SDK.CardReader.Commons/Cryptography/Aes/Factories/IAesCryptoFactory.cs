/*
 * Declares a factory whose parameterless Create produces IAesCrypto instances.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories
{
    public interface IAesCryptoFactory
    {
        IAesCrypto Create();
    }
}
