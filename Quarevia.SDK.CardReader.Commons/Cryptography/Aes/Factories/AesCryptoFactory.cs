/*
 * Implements IAesCryptoFactory by returning AesCrypto objects typed as IAesCrypto.
 */
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories
{
    public class AesCryptoFactory : IAesCryptoFactory
    {
        public IAesCrypto Create()
        {
            // Each call builds a new instance, so no two calls return the same object.
            return new AesCrypto();
        }
    }
}
