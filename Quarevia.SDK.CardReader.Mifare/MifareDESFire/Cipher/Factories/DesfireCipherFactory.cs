namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories
{
    using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;
    using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
    using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
    using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

    /// <summary>
    /// Builder for the cipher of a Desfire session: 2K3DES or AES
    /// </summary>
    public class DesfireCipherFactory : IDesfireCipherFactory
    {
        #region members

        /// <summary>
        /// Shared by every cipher this factory builds.
        /// </summary>
        private readonly IRandomFactory _randomFactory;
        private readonly ISha1CryptoFactory _sha1CryptoFactory;
        private readonly ITripleDESCryptoFactory _tripleDesCryptoFactory;
        private readonly IAesCryptoFactory _aesCryptoFactory;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DesfireCipherFactory(IRandomFactory randomFactory, ISha1CryptoFactory sha1CryptoFactory, ITripleDESCryptoFactory tripleDesCryptoFactory, IAesCryptoFactory aesCryptoFactory)
        {
            this._randomFactory = randomFactory;
            this._sha1CryptoFactory = sha1CryptoFactory;
            this._tripleDesCryptoFactory = tripleDesCryptoFactory;
            this._aesCryptoFactory = aesCryptoFactory;
        }

        /// <summary>
        /// Return a new cipher of the algorithm communicating with the media (null if the algorithm has no cipher).
        /// </summary>
        public IDesfireCipher Create(CommunicateWithMedia communicateCommand, DesfireCipher.EncryptionAlgorithm algorithm)
        {
            // Each call builds a new cipher; the AES cipher also gets the triple DES factory.
            switch (algorithm)
            {
                case DesfireCipher.EncryptionAlgorithm.DesOrTripleDes2K:
                    return new DesfireCipherTripleDes(this._randomFactory, communicateCommand, this._sha1CryptoFactory, this._tripleDesCryptoFactory);
                case DesfireCipher.EncryptionAlgorithm.Aes:
                    return new DesfireCipherAes(this._randomFactory, communicateCommand, this._sha1CryptoFactory, this._tripleDesCryptoFactory, this._aesCryptoFactory);
                // Any other value, including an undefined one, returns null, so callers must
                // handle null.
                default:
                    // 3K3DES has no cipher: the callers treat it as an authentication that cannot be done
                    return null;
            }
        }
    }
}
