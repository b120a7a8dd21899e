/*
 * Each Create call returns a new Sha1Crypto, so callers share no state.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories
{
    public class Sha1CryptoFactory: ISha1CryptoFactory
    {
        public ISha1Crypto Create()
        {
            return new Sha1Crypto();
        }
    }
}
