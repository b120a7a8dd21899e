/*
 * Each Create call returns a new TripleDESCrypto, which Mac then keys through ImportKey.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories
{
    public class TripleDESCryptoFactory: ITripleDESCryptoFactory
    {
        public ITripleDESCrypto Create()
        {
            return new TripleDESCrypto();
        }
    }
}
