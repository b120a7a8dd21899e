namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher
{
    using System;
    using Commons.Cryptography.Aes;
    using Commons.Cryptography.Aes.Factories;
    using Commons.Cryptography.Cmac;
    using Commons.Cryptography.Crc32;
    using Commons.Cryptography.Padding;
    using Commons.Cryptography.Sha1.Factories;
    using Commons.Cryptography.TripleDes.Factories;
    using Commons.Utils;
    using Contracts.Exceptions;
    using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

    /// <summary>
    /// Cipher using Aes (128 bits)
    /// </summary>
    public class DesfireCipherAes : DesfireCipher
    {
        private readonly IAesCryptoFactory _aesCryptoFactory;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="randomFactory">Random number generator factory</param>
        /// <param name="communicateCommand">Communicator function</param>
        /// <param name="sha1CryptoFactory">Used to generate a SHA1. The default SHA1 cryptography always create a new instance.</param>
        /// <param name="tripleDesCryptoFactory">Used to generate a crypto 3DES. The default one always create a new instance.</param>
        /// <param name="aesCryptoFactory">Used to generate Aes cryptography. The default one always create a new instance.</param>
        public DesfireCipherAes(IRandomFactory randomFactory, CommunicateWithMedia communicateCommand, ISha1CryptoFactory sha1CryptoFactory, ITripleDESCryptoFactory tripleDesCryptoFactory, IAesCryptoFactory aesCryptoFactory)
            : base(randomFactory, communicateCommand, sha1CryptoFactory, tripleDesCryptoFactory)
        {
            // The algorithm is fixed at construction. Unlike the base dependencies, the AES
            // factory is not null-checked here.
            this.Algorithm = EncryptionAlgorithm.Aes;
            this._aesCryptoFactory = aesCryptoFactory;
        }

        /// <summary>
        /// Authenticate to a key number
        /// </summary>
        /// <param name="keyNumber">Key number which authenticate</param>
        /// <param name="keyValue">Key corresponding to the key number</param>
        public override bool Authenticate(int keyNumber, byte[] keyValue)
        {
            // Decrypted the key value if encrypted
            keyValue = this.DecryptKeyValue(keyValue);

            /* The communication is always done in Tx mode
             * 
             * Authentication with AES
             * The function exchanges two frames with the card:
             * Table 2-1.  1st frame send to the card
             * ------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  CMD       |  0xAA
             *      2    |  Key num.  |  0x00-0x0D (key num.)
             * 
             * Table 2-2.  1st frame receive from the card
             * -------------------------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  Status    |  0xAF
             *      2-17 |  CR        |  Encrypted CR
             * 
             * Table 2-3.  2nd frame send to the card
             * -------------------------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  CMD       |  0xAF
             *     2-17  |  ER(CR)    |  xCR    (encrypted CR)
             *    18-33  |  ER(CR2+1) |  xCR'   (encrypted r-rotated CR)
             *    
             * Table 2-4.  2nd frame receive from the card
             * -------------------------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  Status    |  0x00
             *      2-17 |  DR(CR')   |  yCR'  (the xCR' decrypted)
             */

            // Send the authenticate command (first frame send to the card)
            byte[] commandAuthenticate = new byte[] { 0xAA, (byte)keyNumber };
            byte[] response;
            // A transport failure returns false. Only the card's NoSuchKey status is raised as an
            // exception.
            if (!this.CommunicateCommand(commandAuthenticate, out response))
            {
                return false;
            }

            // This runs before the length test, so a short NoSuchKey reply throws instead of
            // returning false.
            if (response.Length != 0 && (DesfireStatus)response[0] == DesfireStatus.NoSuchKey)
            {
                throw new Exception(StringUtility.Format("Key number doesn't exist", keyNumber));
            }

            // Expected reply: 1 status byte plus the 16-byte encrypted PICC challenge.
            if (response.Length != 17)
            {
                return false;
            }

            if ((DesfireStatus)response[0] != DesfireStatus.AdditionalFrame)
            {
                return false;
            }

            // Decipher received bytes
            var iv = new byte[16];
            // Authentication starts from a zero IV. Each helper call chains it, leaving the last
            // cipher block in iv for the next step.
            byte[] piccChallenge = this.DecryptedAesReceiveMode(keyValue, ref iv, response, 1, 16);

            // Generate agent challenge
            var challenge = new byte[16];
            this.RandomFactory.Create().NextBytes(challenge);

            // Gather and rotated Picc's challenge
            var rotatedPiccChallenge = new byte[16]; 
            // Rotates left by one byte: b0..b15 becomes b1..b15, b0.
            Array.Copy(piccChallenge, 1, rotatedPiccChallenge, 0, 15);
            rotatedPiccChallenge[15] = piccChallenge[0];

            // Generate SAM's response
            var agentResponse = new byte[32];
            // Frame layout: the agent challenge (16 bytes), then the rotated PICC challenge (16
            // bytes), encrypted as two chained blocks.
            Array.Copy(challenge, 0, agentResponse, 0, 16);
            Array.Copy(rotatedPiccChallenge, 0, agentResponse, 16, 16);

            // Encrypt SAM's response with AES
            byte[] toSend = this.EncryptedAesSendMode(keyValue, ref iv, agentResponse, 0, agentResponse.Length);

            // Create the raw data 
            commandAuthenticate = new byte[33];
            commandAuthenticate[0] = 0xAF;
            // The encrypted 32 bytes follow the 0xAF continuation byte, giving a 33-byte frame.
            Array.Copy(toSend, 0, commandAuthenticate, 1, 32);

            // Send it to the card
            byte[] response2;
            if (!this.CommunicateCommand(commandAuthenticate, out response2))
            {
                return false;
            }

            // The status byte is not checked here; the rotation check below decides success.
            if (response2.Length != 1 + piccChallenge.Length)
            {
                return false;
            }

            // The IV continues from the second frame's encryption, so the steps must run in this
            // order.
            byte[] rotatedChallenge = this.DecryptedAesReceiveMode(keyValue, ref iv, response2, 1, 16);

            // Verify if rotated PICC's challenge is ok
            if (challenge[0] != rotatedChallenge[15])
            {
                return false;
            }
            // The card must return our challenge rotated left by one: rotatedChallenge[i-1] ==
            // challenge[i], and rotatedChallenge[15] == challenge[0].
            for (int i = 1; i < rotatedChallenge.Length; i++)
            {
                if (challenge[i] != rotatedChallenge[i - 1])
                {
                    return false;
                }
            }

            // Generate the session key
            this.SessionKey = new byte[16];
            // Session key = agent[0..3] | picc[0..3] | agent[12..15] | picc[12..15]. For example,
            // agent 00..0F and picc 10..1F give 00 01 02 03 10 11 12 13 0C 0D 0E 0F 1C 1D 1E 1F.
            Array.Copy(challenge, 0, this.SessionKey, 0, 4);
            Array.Copy(piccChallenge, 0, this.SessionKey, 4, 4);
            Array.Copy(challenge, 12, this.SessionKey, 8, 4);
            Array.Copy(piccChallenge, 12, this.SessionKey, 12, 4);

            // Set the IV to zero
            this.Iv = new byte[16];
            // A new session starts from a zero IV, and every later CMAC, encryption and decryption
            // chains through this field.
            return true;
        }

        /// <summary>
        /// Verify if the CMAC is OK (use when card is responding to read command)
        /// </summary>
        /// <param name="dataReceived">Data with CMAC</param>
        /// <returns>true if cmac is ok, false otherwise</returns>
        public override bool VerifyCmacOfReadCommand(byte[] dataReceived)
        {
            return this.VerifyCmac(dataReceived);
        }

        /// <summary>
        /// Verify if the CMAC is OK
        /// </summary>
        /// <param name="dataReceived">Data with CMAC</param>
        /// <returns>true if cmac is ok, false otherwise</returns>
        public override bool VerifyCmac(byte[] dataReceived)
        {
            // Assumes an 8-byte CMAC at the end. For n bytes, the buffer holds bytes 1 to n-9
            // followed by the status byte, so the status is MACed after the data. Example: 13
            // bytes (status, 4 data, 8 CMAC) give a 5-byte buffer, and the CMAC is read at offset
            // 5.
            var frameWithoutCmac = new byte[dataReceived.Length - 8];

            Array.Copy(dataReceived, 1, frameWithoutCmac, 0, dataReceived.Length - 8);
            frameWithoutCmac[frameWithoutCmac.Length - 1] = dataReceived[0];

            // Computing the CMAC advances Iv, so replies must be verified in the order they arrive
            // to keep the IV in step with the card.
            byte[] macCalculated = Cmac.GetCmacAes(this.SessionKey, frameWithoutCmac, 0, frameWithoutCmac.Length, ref this.Iv);
            return CompareCmac(dataReceived, frameWithoutCmac.Length, macCalculated);
        }

        /// <summary>
        /// Decrypt a command (not in plain) receive
        /// </summary>
        /// <param name="dataReceived">Command receive to decrypt</param>
        /// <param name="dataLength">Length of the data (excluding checksum)</param>
        /// <param name="dataOutput">Data decrypted</param>
        /// <returns>Result of the response of the card</returns>
        public override bool DecryptReadCommand(byte[] dataReceived, int dataLength, out byte[] dataOutput)
        {
            // Layout after deciphering: data (dataLength bytes), then CRC32 (4 bytes), then
            // padding.
            byte[] decipheredFrame = this.DecryptedAesReceiveMode(this.SessionKey, ref this.Iv, dataReceived, 1, dataReceived.Length - 1);

            var crc = new byte[4];
            Array.Copy(decipheredFrame, dataLength, crc, 0, 4);

            // The extra trailing byte stays zero, so the CRC covers the data followed by a 0x00
            // byte.
            var buffer = new byte[dataLength + 1];
            Array.Copy(decipheredFrame, 0, buffer, 0, dataLength);

            byte[] crcCalculated = Crc32.ComputeCrc32(buffer, 0, dataLength + 1);
            for (int i = 0; i < 4; i++)
            {
                if (crcCalculated[i] != crc[i])
                {
                    // On a CRC mismatch, dataOutput is null and the method returns false.
                    dataOutput = null;
                    return false;
                }
            }

            dataOutput = new byte[dataLength];
            Array.Copy(decipheredFrame, 0, dataOutput, 0, dataLength);

            return true;
        }

        /// <summary>
        /// Encrypt the data before sending to card
        /// </summary>
        /// <param name="keyValue">Key value of the block</param>
        /// <param name="iv">IV</param>
        /// <param name="data">Data to encrypt</param>
        /// <param name="offset">Offset of the data</param>
        /// <param name="length">Length of the data</param>
        /// <returns>Data encrypted</returns>
        private byte[] EncryptedAesSendMode(byte[] keyValue, ref byte[] iv, byte[] data, int offset, int length)
        {
            // A null key means either no prior authentication or a key that failed to unwrap in
            // DecryptKeyValue.
            if (keyValue == null)
            {
                throw new SecurityReaderException("No valid authentication");
            }
            var dataToEncrypt = new byte[length];
            Array.Copy(data, offset, dataToEncrypt, 0, length);

            IAesCrypto aesCrypto = this._aesCryptoFactory.Create();
            aesCrypto.ImportKey(keyValue);
            aesCrypto.ImportIv(iv);

            byte[] res = aesCrypto.CreateEncryptor().TransformFinalBlock(dataToEncrypt, 0, length);
            // CBC chaining: the last 16 ciphertext bytes are written into the caller's iv array in
            // place.
            Array.Copy(res, res.Length - 16, iv, 0, iv.Length);

            return res;
        }

        /// <summary>
        /// Decrypted the data receive
        /// </summary>
        /// <param name="keyValue">Key value of the block</param>
        /// <param name="iv">IV</param>
        /// <param name="data">Data to decrypted</param>
        /// <param name="offset">Offset of the data</param>
        /// <param name="length">Length of the data</param>
        /// <returns>Data decrypted</returns>
        private byte[] DecryptedAesReceiveMode(byte[] keyValue, ref byte[] iv, byte[] data, int offset, int length)
        {
            if (keyValue == null)
            {
                throw new SecurityReaderException("No valid authentication");
            }
            var dataToDecrypt = new byte[length];
            Array.Copy(data, offset, dataToDecrypt, 0, length);

            IAesCrypto aesCrypto = this._aesCryptoFactory.Create();
            aesCrypto.ImportKey(keyValue);
            aesCrypto.ImportIv(iv);

            byte[] res = aesCrypto.CreateDecryptor().TransformFinalBlock(dataToDecrypt, 0, length);
            // The new IV comes from the last 16 bytes of data itself, not of the decrypted range,
            // so the callers' ranges run to the end of data.
            Array.Copy(data, data.Length - 16, iv, 0, iv.Length);

            return res;
        }


        /// <summary>
        /// Update the IV (some encryption mode need to update it for each command)
        /// </summary>
        /// <param name="commandToSend">Encrypted command to verify</param>
        public override void UpdateIv(byte[] commandToSend)
        {
            // With no session key or IV, the call does nothing.
            if (this.SessionKey != null)
            {
                if (this.Iv != null)
                {
                    // The CMAC value is discarded; the call is made only to advance Iv.
                    Cmac.GetCmacAes(this.SessionKey, commandToSend, 0, commandToSend.Length, ref this.Iv);
                }
            }
        }

        /// <summary>
        /// Add the CMAC to an unencrypted command to send
        /// </summary>
        /// <param name="commandToSend">Unencrypted command to send</param>
        /// <returns>Command to send with CMAC</returns>
        public override byte[] AddCmacToWriteCommand(byte[] commandToSend)
        {
            // Computing the CMAC advances Iv as a side effect.
            byte[] cmac = Cmac.GetCmacAes(this.SessionKey, commandToSend, 0, commandToSend.Length, ref this.Iv);
            var cmd = new byte[commandToSend.Length + cmac.Length];

            Array.Copy(commandToSend, 0, cmd, 0, commandToSend.Length);
            Array.Copy(cmac, 0, cmd, commandToSend.Length, 8);

            return cmd;
        }

        /// <summary>
        /// Encipher a command (not in plain)
        /// </summary>
        /// <param name="commandToSend">Command to send</param>
        /// <param name="index">Index of begin of command to encrypt (exclude)</param>
        /// <returns>Command encrypted</returns>
        public override byte[] EncipherWriteCommand(byte[] commandToSend, int index)
        {
            // The CRC covers the whole command, including the plain header before index, but only
            // bytes from index onward are encrypted. Example: a 10-byte command with index 8
            // encrypts 2 data bytes plus 4 CRC bytes, padded to 16.
            byte[] crc = Crc32.ComputeCrc32(commandToSend, 0, commandToSend.Length);

            var dataToEncrypt = new byte[commandToSend.Length - index + crc.Length];
            Array.Copy(commandToSend, index, dataToEncrypt, 0, commandToSend.Length - index);
            Array.Copy(crc, 0, dataToEncrypt, commandToSend.Length - index, crc.Length);

            // Pads to whole 16-byte AES blocks.
            byte[] paddedData = Padding.Add(dataToEncrypt, 0, dataToEncrypt.Length, 16);

            byte[] encryptedPart = this.EncryptedAesSendMode(this.SessionKey, ref this.Iv, paddedData, 0, paddedData.Length);
            var cmd = new byte[index + encryptedPart.Length];

            // Header bytes before index are sent in plain.
            Array.Copy(commandToSend, cmd, index);
            Array.Copy(encryptedPart, 0, cmd, index, encryptedPart.Length);
            return cmd;
        }

        /// <summary>
        /// Change an application key
        /// </summary>
        /// <param name="applicationId">The application ID which key must be changed</param>
        /// <param name="keyNumber">The key number of the application which must be changed</param>
        /// <param name="newKeyVersion">The new key version</param>
        /// <param name="newKey">The new key value</param>
        /// <param name="oldKey">The old key value (if the change is not for the same key number if authenticate)</param>
        /// <returns>True if change succeed, false otherwise</returns>
        public override bool ChangeKey(int applicationId, int keyNumber, int newKeyVersion, byte[] newKey, byte[] oldKey)
        {
            if (this.CommunicateCommand == null)
            {
                throw new NullReferenceException("CommunicateCommand");
            }

            // With offset 0 (application 0, key number without bit 0x80), the CRC covers
            // cmd[0..17] and is written at cmd[18], over the version byte. With offset 1, it
            // covers cmd[0..18], including the version.
            int crcKeyOffset = 1;
            if ((keyNumber & 0x80) == 0 && applicationId == 0)
            {
                crcKeyOffset = 0;
            }


            // Decrypted the key value if encrypted
            newKey = this.DecryptKeyValue(newKey);

            if (oldKey != null && oldKey.Length != 0)
            {
                oldKey = this.DecryptKeyValue(oldKey);
            }

            // 34 bytes: the command byte, the key number, then 32 bytes encrypted as two AES
            // blocks (key, version, CRC32, an optional second CRC32, and zero fill).
            var cmd = new byte[34];

            cmd[0] = 0xC4;
            cmd[1] = (byte)keyNumber;
            // With an old key, the card receives new XOR old plus a second CRC32 over the new key
            // alone.
            if (oldKey != null && oldKey.Length != 0)
            {
                // XOR between oldKey and NewKey
                for (int i = 0; i < 16; i++)
                {
                    cmd[2 + i] = (byte)(newKey[i] ^ oldKey[i]);
                }
            }
            else
            {
                // Assumes a 16-byte key. A shorter key makes Array.Copy throw, and a null one
                // (failed unwrap) throws as well.
                Array.Copy(newKey, 0, cmd, 2, 16);
            }
            cmd[18] = (byte)newKeyVersion;

            byte[] crc = Crc32.ComputeCrc32(cmd, 0, 18 + crcKeyOffset);
            Array.Copy(crc, 0, cmd, 18 + crcKeyOffset, crc.Length);
            if (oldKey != null && oldKey.Length != 0)
            {
                byte[] crcKey = Crc32.ComputeCrc32(newKey, 0, 16);
                Array.Copy(crcKey, 0, cmd, 22 + crcKeyOffset, crcKey.Length);
            }

            // Bytes 0 and 1 stay plain; cmd[2..33] is encrypted in place.
            byte[] temp = this.EncryptedAesSendMode(this.SessionKey, ref this.Iv, cmd, 2, 32);
            Array.Copy(temp, 0, cmd, 2, 32);

            byte[] result;
            if (!this.CommunicateCommand(cmd, out result))
            {
                return false;
            }

            // result[0] is read without a length check, so an empty reply throws
            // IndexOutOfRangeException.
            switch ((DesfireStatus)result[0])
            {
                case DesfireStatus.OperationOk:
                    // A bare status byte is accepted without a CMAC. A longer reply must carry a
                    // valid CMAC.
                    if (result.Length != 1 && !VerifyCmac(result))
                    {
                        return false;
                    }
                    return true;

                case DesfireStatus.NoSuchKey:
                    throw new Exception(StringUtility.Format("{0} is not a valid key number", keyNumber));

                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to change key {0} application {1}", keyNumber, ConvertString.IntToHex(applicationId)));

                default:
                    throw new Exception(StringUtility.Format("Error {0} when change key {1} application {2}", result[0], keyNumber, ConvertString.IntToHex(applicationId)));
            }
        }

        /// <summary>
        /// Change the key settings
        /// </summary>
        /// <param name="keySettings">The key settings</param>
        /// <returns>True if change succeed, false otherwise</returns>
        public override bool ChangeKeySettings(int keySettings)
        {
            if (this.CommunicateCommand == null)
            {
                throw new NullReferenceException("CommunicateCommand");
            }

            // 17 bytes: the command byte, then one AES block holding the settings, a CRC32 over
            // cmd[0..1], and zero fill.
            var cmd = new byte[17];
            cmd[0] = 0x54;
            cmd[1] = (byte)keySettings;

            byte[] crc = Crc32.ComputeCrc32(cmd, 0, 2);
            Array.Copy(crc, 0, cmd, 2, crc.Length);

            byte[] data = this.EncryptedAesSendMode(this.SessionKey, ref this.Iv, cmd, 1, 16);
            Array.Copy(data, 0, cmd, 1, 16);
            Array.Copy(data, this.Iv, this.Iv.Length);

            byte[] result;
            if (!this.CommunicateCommand(cmd, out result))
            {
                return false;
            }

            switch ((DesfireStatus)result[0])
            {
                case DesfireStatus.OperationOk:
                    if (result.Length != 1 && !VerifyCmac(result))
                    {
                        return false;
                    }
                    return true;

                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to change key settings"));

                default:
                    throw new Exception(StringUtility.Format("Error {0} when change key settings", result[0]));
            }
        }
    }
}
