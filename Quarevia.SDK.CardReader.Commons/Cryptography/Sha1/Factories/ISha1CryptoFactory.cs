/*
 * Declares a factory whose parameterless Create yields ISha1Crypto instances.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories
{
    public interface ISha1CryptoFactory
    {
        ISha1Crypto Create();
    }
}
