namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher
{
    /// <summary>
    /// Cryptography of a Desfire session (2K3DES or AES)
    /// </summary>
    public interface IDesfireCipher
    {
        /// <summary>
        /// Name of the algorithm
        /// </summary>
        DesfireCipher.EncryptionAlgorithm Algorithm { get; }

        /// <summary>
        /// Update the IV (some encryption mode need to update it for each command)
        /// </summary>
        void UpdateIv(byte[] commandToSend);

        /// <summary>
        /// Verify if the CMAC is OK (use when card is responding to read command)
        /// </summary>
        bool VerifyCmacOfReadCommand(byte[] dataReceived);

        /// <summary>
        /// Verify if the CMAC is OK
        /// </summary>
        bool VerifyCmac(byte[] dataReceived);

        /// <summary>
        /// Authenticate with a key number and its value
        /// </summary>
        bool Authenticate(int keyNumber, byte[] keyValue);

        /// <summary>
        /// Add the CMAC to an unencrypted command to send
        /// </summary>
        byte[] AddCmacToWriteCommand(byte[] commandToSend);

        /// <summary>
        /// Encipher a command from the index (exclude)
        /// </summary>
        byte[] EncipherWriteCommand(byte[] commandToSend, int index);

        /// <summary>
        /// Decrypt a command (not in plain) receive
        /// </summary>
        bool DecryptReadCommand(byte[] dataReceived, int lengthData, out byte[] dataOutput);

        /// <summary>
        /// Change an application key
        /// </summary>
        bool ChangeKey(int applicationId, int keyNumber, int newKeyVersion, byte[] newKey, byte[] oldKey);

        /// <summary>
        /// Change the key settings
        /// </summary>
        bool ChangeKeySettings(int keySettings);
    }
}
