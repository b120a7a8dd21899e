namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher
{
    using System;
    using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
    using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes;
    using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
    using Quarevia.SDK.CardReader.Contracts.Exceptions;
    using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

    /// <summary>
    /// Shared base for DESFire session ciphers. A subclass's Authenticate sets SessionKey and Iv,
    /// and the send and receive methods rely on both, so they are meaningful only after an
    /// authentication succeeds.
    /// </summary>
    public abstract class DesfireCipher : IDesfireCipher
    {
        /// <summary>
        /// Type of encryption algorithm
        /// </summary>
        public enum EncryptionAlgorithm
        {
            DesOrTripleDes2K = 0,
            TripleDes3K = 1,
            Aes = 2
        }

        /// <summary>
        /// Name of the algorithm
        /// </summary>
        public EncryptionAlgorithm Algorithm { get; protected set; }

        #region members

        protected readonly IRandomFactory RandomFactory;
        protected readonly CommunicateWithMedia CommunicateCommand;
        private readonly ISha1CryptoFactory _sha1CryptoFactory;
        protected readonly ITripleDESCryptoFactory TripleDesCryptoFactory;

        /// <summary>
        /// Initialization vector of the current session
        /// </summary>
        protected byte[] Iv;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="randomFactory">Used to generate the challenge</param>
        /// <param name="communicateCommand">Function to communicate with the RFID's card</param>
        /// <param name="sha1CryptoFactory">Used to generate a SHA1. The default SHA1 cryptography always create a new instance.</param>
        /// <param name="tripleDesCryptoFactory">Used to generate a crypto 3DES. The default one always create a new instance.</param>
        protected DesfireCipher(IRandomFactory randomFactory, CommunicateWithMedia communicateCommand, ISha1CryptoFactory sha1CryptoFactory, ITripleDESCryptoFactory tripleDesCryptoFactory)
        {
            // All four dependencies are required. Checking them here lets subclasses use the
            // fields without their own null tests.
            if (randomFactory == null)
            {
                throw new ArgumentNullException("randomFactory");
            }
            if (communicateCommand == null)
            {
                throw new ArgumentNullException("communicateCommand");
            }
            if (sha1CryptoFactory == null)
            {
                throw new ArgumentNullException("sha1CryptoFactory");
            }
            if (tripleDesCryptoFactory == null)
            {
                throw new ArgumentNullException("tripleDesCryptoFactory");
            }
            RandomFactory = randomFactory;
            CommunicateCommand = communicateCommand;
            _sha1CryptoFactory = sha1CryptoFactory;
            TripleDesCryptoFactory = tripleDesCryptoFactory;
        }

        /// <summary>
        /// Update the IV (some encryption mode need to update it for each command)
        /// </summary>
        /// <param name="commandToSend">Encrypted command to verify</param>
        public abstract void UpdateIv(byte[] commandToSend);

        /// <summary>
        /// Verify if the CMAC is OK (use when card is responding to read command)
        /// </summary>
        public abstract bool VerifyCmacOfReadCommand(byte[] dataReceived);

        /// <summary>
        /// Verify if the CMAC is OK
        /// </summary>
        public abstract bool VerifyCmac(byte[] dataReceived);

        /// <summary>
        /// Authenticate on a block
        /// </summary>
        /// <param name="keyNumber">Block number</param>
        /// <param name="keyValue">Block value</param>
        /// <returns>true if authenticate succeed, false otherwise</returns>
        public abstract bool Authenticate(int keyNumber, byte[] keyValue);

        /// <summary>
        /// Add the CMAC to an unencrypted command to send
        /// </summary>
        /// <param name="commandToSend">Unencrypted command to send</param>
        /// <returns>Command to send with CMAC</returns>
        public abstract byte[] AddCmacToWriteCommand(byte[] commandToSend);

        /// <summary>
        /// Encipher a command (not in plain)
        /// </summary>
        /// <param name="commandToSend">Command to send</param>
        /// <param name="index">Index of begin of command to encrypt (exclude)</param>
        /// <returns>Command encrypted</returns>
        public abstract byte[] EncipherWriteCommand(byte[] commandToSend, int index);

        /// <summary>
        /// Decrypt a command (not in plain) receive
        /// </summary>
        /// <param name="dataReceived">Command receive to decrypt</param>
        /// <param name="lengthData">Length of the data (excluding checksum)</param>
        /// <param name="dataOutput">Data decrypted with checksum</param>
        /// <returns>Result of the response of the card</returns>
        public abstract bool DecryptReadCommand(byte[] dataReceived, int lengthData, out byte[] dataOutput);

        /// <summary>
        /// Change an application key
        /// </summary>
        /// <param name="applicationId">The application ID which key must be changed</param>
        /// <param name="keyNumber">The key number of the application which must be changed</param>
        /// <param name="newKeyVersion">The new key version</param>
        /// <param name="newKey">The new key value</param>
        /// <param name="oldKey">The old key value (if the change is not for the same key number if authenticate)</param>
        /// <returns>True if change succeed, false otherwise</returns>
        public abstract bool ChangeKey(int applicationId, int keyNumber, int newKeyVersion, byte[] newKey, byte[] oldKey);

        /// <summary>
        /// Change the key settings
        /// </summary>
        /// <param name="keySettings">The key settings</param>
        /// <returns>True if change succeed, false otherwise</returns>
        public abstract bool ChangeKeySettings(int keySettings);

        /// <summary>
        /// Stays null until a subclass authenticates. The AES helpers throw SecurityReaderException
        /// while it is still null.
        /// </summary>
        protected byte[] SessionKey { get; set; }

        /// <summary>
        /// Compare the cmac receive with the calculated cmac
        /// </summary>
        /// <param name="frameInput">Data receive</param>
        /// <param name="position">Position of the CMAC in the data receive</param>
        /// <param name="macCalculated">MAC calculated</param>
        /// <returns>true if cmac equals, false otherwise</returns>
        protected static bool CompareCmac(byte[] frameInput, int position, byte[] macCalculated)
        {
            // Only macCalculated.Length bytes starting at position are compared, and any bytes
            // after them are ignored. frameInput must hold at least position +
            // macCalculated.Length bytes, or Array.Copy throws.
            var mac = new byte[macCalculated.Length];
            Array.Copy(frameInput, position, mac, 0, macCalculated.Length);
            for (int i = 0; i < macCalculated.Length; i++)
            {
                if (macCalculated[i] != mac[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Decrypted the key value if encrypted
        /// </summary>
        /// <param name="keyValue">Key value to decrypted</param>
        /// <returns>Decrypted key if encrypted, send the key received otherwise.</returns>
        protected byte[] DecryptKeyValue(byte[] keyValue)
        {
            // Check if the key is encrypted (0 4 data, 1 CRC)
            if (keyValue.Length == 26 && keyValue[0] == 0x00 && keyValue[1] == 0x01)
            {
                // The wrapped form is exactly 26 bytes: the marker bytes 0x00 0x01 followed by 24
                // ciphertext bytes. Any other length or prefix skips unwrapping.
                var encryptedValue = new Byte[24];
                Array.Copy(keyValue, 2, encryptedValue, 0, 24);

                // Get the Key Transport key
                ITripleDESCrypto TripleDESCrypto = TripleDesCryptoFactory.Create();
                // The 24 ciphertext bytes are three whole 8-byte 3DES blocks.
                TripleDESCrypto.ImportKey(new byte[16] /* key transport key placeholder */);
                // Decipher datas
                byte[] decipheredData = TripleDESCrypto.CreateDecryptor().TransformFinalBlock(encryptedValue, 0, encryptedValue.Length);

                // Apply mask operation
                var TripleDESKeyMask = new byte[8] /* key mask placeholder */;
                // The mask covers only the first 8 deciphered bytes. Bytes 8 to 23 are used as
                // deciphered.
                for (int i = 0; i < TripleDESKeyMask.Length; i++)
                {
                    decipheredData[i] = (byte)(decipheredData[i] ^ TripleDESKeyMask[i]);
                }

                // Get the key part of deciphered datas
                var tmpKeyValue = new byte[16];
                // Deciphered layout: bytes 0 to 15 are the key, and bytes 16 to 23 are a check
                // value holding the first 8 bytes of the key's SHA-1.
                Array.Copy(decipheredData, 0, tmpKeyValue, 0, 16);

                // Calculate the SHA1
                byte[] sha1Key = _sha1CryptoFactory.Create().ComputeHash(tmpKeyValue);

                // Get the SHA1 stored
                var keyCrc = new Byte[8];
                Array.Copy(decipheredData, 16, keyCrc, 0, 8);

                // Compare between the SHA1 calculate and the SHA1 stored
                for (int i = 0; i < keyCrc.Length; i++)
                {
                    // Only 8 of the 20 SHA-1 bytes are compared. A mismatch returns null instead
                    // of throwing, so callers receive a null key.
                    if (sha1Key[i] != keyCrc[i])
                    {
                        return null;
                    }
                }
                // Return the decrypted and check value
                return tmpKeyValue;
            }
            // Any input not in the wrapped form is returned as given, with no length check.
            return keyValue;
        }
    }
}
