namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories
{
    /// <summary>
    /// Builder for the cipher of a Desfire session
    /// </summary>
    public interface IDesfireCipherFactory
    {
        /// <summary>
        /// Return a new cipher of the algorithm communicating with the media.
        /// </summary>
        IDesfireCipher Create(CommunicateWithMedia communicateCommand, DesfireCipher.EncryptionAlgorithm algorithm);
    }
}
