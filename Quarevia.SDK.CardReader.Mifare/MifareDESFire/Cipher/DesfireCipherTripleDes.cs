namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher
{
    using System;
    using Quarevia.SDK.CardReader.Commons.Cryptography;
    using Quarevia.SDK.CardReader.Commons.Cryptography.Crc16;
    using Quarevia.SDK.CardReader.Commons.Cryptography.Mac;
    using Quarevia.SDK.CardReader.Commons.Cryptography.Padding;
    using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
    using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes;
    using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
    using Quarevia.SDK.CardReader.Commons.Utils;
    using Quarevia.SDK.CardReader.Contracts.Exceptions;
    using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

    /// <summary>
    /// Cipher with 2K3DES (128 bits)
    /// </summary> 
    public class DesfireCipherTripleDes : DesfireCipher
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="randomFactory">Random number generator factory</param>
        /// <param name="communicateCommand">Communicator function</param>
        /// <param name="sha1CryptoFactory">Used to generate a SHA1. The default SHA1 cryptography always create a new instance.</param>
        /// <param name="tripleDesCryptoFactory">Used to generate a crypto 3DES. The default one always create a new instance.</param>
        public DesfireCipherTripleDes(IRandomFactory randomFactory, CommunicateWithMedia communicateCommand, ISha1CryptoFactory sha1CryptoFactory, ITripleDESCryptoFactory tripleDesCryptoFactory)
            : base(randomFactory, communicateCommand, sha1CryptoFactory, tripleDesCryptoFactory)
        {
            // Marks this cipher as DesOrTripleDes2K, the same value the factory maps to this
            // class.
            this.Algorithm = EncryptionAlgorithm.DesOrTripleDes2K;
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
             * Authentication with DES
             * The function exchanges two frames with the card:
             * Table 2-1.  1st frame send to the card
             * ------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  CMD       |  0x0A
             *      2    |  Key num.  |  0x00-0x0D (key num.)
             * 
             * Table 2-2.  1st frame receive from the card
             * -------------------------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  Status    |  0xAF
             *      2-9  |  CR        |  Encrypted CR
             * 
             * Table 2-3.  2nd frame send to the card
             * -------------------------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  CMD       |  0xAF
             *     2-9   |  ER(CR)    |  xCR    (encrypted CR)
             *    10-17  |  ER(CR2+1) |  xCR'   (encrypted r-rotated CR)
             *    
             * Table 2-4.  2nd frame receive from the card
             * -------------------------------------------------
             *   Byte    |  Field     | Value
             * ----------+------------+----------------------
             *      1    |  Status    |  0x00
             *      2-9  |  DR(CR')   |  yCR'  (the xCR' decrypted)
             */ 

            // Send the authenticate command (first frame send to the card)
            byte[] commandAuthenticate = new byte[] {0x0A, (byte)keyNumber};
            byte[] response;
            if (!this.CommunicateCommand(commandAuthenticate, out response))
            {
                return false;
            }

            // Checked before the length test, so an unknown key number throws instead of returning
            // false.
            if (response.Length != 0 && (DesfireStatus) response[0] == DesfireStatus.NoSuchKey)
            {
                throw new Exception(StringUtility.Format("Key number doesn't exist", keyNumber));
            }

            // The reply must be one status byte plus one 8-byte encrypted card challenge.
            if (response.Length != 9)
            {
                return false;
            }

            if ((DesfireStatus) response[0] != DesfireStatus.AdditionalFrame)
            {
                return false;
            }


            // Decipher received bytes
            byte[] deciphered = this.Decrypted3DesReceiveMode(keyValue, response, 1, 8);

            // Generate agent challenge
            var challenge = new byte[8];
            // A fresh random challenge on every authentication makes each session key different.
            this.RandomFactory.Create().NextBytes(challenge);

            // Gather and rotated Picc's challenge
            var rotatedPiccChallenge = new byte[8];
            // Rotates the card challenge left by one byte: B0..B7 becomes B1..B7,B0.
            Array.Copy(deciphered, 1, rotatedPiccChallenge, 0, 7);
            rotatedPiccChallenge[7] = deciphered[0];

            // Generate SAM's response
            var agentResponse = new byte[16];
            // Our challenge is the first block and the rotated card challenge the second, so the
            // chaining ties both together.
            Array.Copy(challenge, 0, agentResponse, 0, 8);
            Array.Copy(rotatedPiccChallenge, 0, agentResponse, 8, 8);

            // Encrypt SAM's response with 2K3DES
            byte[] toSend = this.Encrypted3DesSendMode(keyValue, agentResponse, 0, 16);

            // Create the raw data 
            commandAuthenticate = new byte[17];
            commandAuthenticate[0] = 0xAF;
            Array.Copy(toSend, 0, commandAuthenticate, 1, 16);

            // Send it to the card
            byte[] response2;
            if (!this.CommunicateCommand(commandAuthenticate, out response2))
            {
                return false;
            }

            // Only the length is checked here; proof of the card's key is the rotated-challenge
            // comparison below.
            if (response2.Length != 1 + deciphered.Length)
            {
                return false;
            }

            byte[] rotatedChallenge = this.Decrypted3DesReceiveMode(keyValue, response2, 1, 8);

            // Verify if rotated PICC's challenge is ok
            if (challenge[0] != rotatedChallenge[7])
            {
                return false;
            }
            // The card must return our challenge rotated left by one byte: rotatedChallenge[i-1]
            // == challenge[i] and rotatedChallenge[7] == challenge[0].
            for (int i = 1; i < rotatedChallenge.Length; i++)
            {
                if (challenge[i] != rotatedChallenge[i - 1])
                {
                    return false;
                }
            }

            // Generate the session key
            int offset = 0;
            // Equal key halves mean a single DES key held in 16 bytes; offset stays 0 so the
            // session key halves repeat and it stays single DES.
            for (int i = 0; i < keyValue.Length / 2; i++)
            {
                if (keyValue[i] != keyValue[keyValue.Length / 2 + i])
                {
                    offset = 4;
                }
            }
            // With our challenge A0..A7 and the card's B0..B7 this gives A0-A3 B0-B3 A4-A7 B4-B7
            // for 2K3DES, or A0-A3 B0-B3 A0-A3 B0-B3 for DES.
            this.SessionKey = new byte[16];
            Array.Copy(challenge, 0, this.SessionKey, 0, 4);
            Array.Copy(deciphered, 0, this.SessionKey, 4, 4);
            Array.Copy(challenge, offset, this.SessionKey, 8, 4);
            Array.Copy(deciphered, offset, this.SessionKey, 12, 4);
            return true;
        }

        /// <summary>
        /// Verify if the CMAC is OK (use when card is responding to read command)
        /// </summary>
        /// <param name="dataReceived">Data with CMAC</param>
        /// <returns>true if cmac is ok, false otherwise</returns>
        public override bool VerifyCmacOfReadCommand(byte[] dataReceived)
        {
            // Copy the frame without the MAC
            int dataLength = dataReceived.Length - 1/*status*/ - 4/*MAC*/;

            // MAC calculation (with truncating to 4 bytes)
            byte[] macCalculated = Mac.GetMacTripleDes(this.SessionKey, dataReceived, 1, dataLength);

            // The MAC starts right after the status byte and the data, so the frame needs at least
            // 5 bytes.
            return CompareCmac(dataReceived, dataLength + 1, macCalculated);
        }

        /// <summary>
        /// Verify if the CMAC is OK
        /// </summary>
        /// <param name="dataReceived">Data with CMAC</param>
        /// <returns>true if cmac is ok, false otherwise</returns>
        public override bool VerifyCmac(byte[] dataReceived)
        {
            // There's no CMAC in this file security configuration
            return true;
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
            // Everything after the status byte is deciphered; bytes past the last whole 8-byte
            // block stay zero.
            byte[] decipheredFrame = this.Decrypted3DesReceiveMode(this.SessionKey, dataReceived, 1, dataReceived.Length - 1);

            var resp = new byte[2];
            // The two CRC bytes follow the data; any padding after them is ignored.
            Array.Copy(decipheredFrame, dataLength, resp, 0, 2);
            
            byte[] crcCalculated = Crc16.ComputeCrc16(decipheredFrame, 0, dataLength, 0x6363);
            // On a CRC mismatch dataOutput is null and nothing from the frame is returned.
            for (int i = 0; i < 2; i++)
            {
                if (crcCalculated[i] != resp[i])
                {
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
        /// <param name="data">Data to encrypt</param>
        /// <param name="offset">Offset of the data</param>
        /// <param name="length">Length of the data</param>
        /// <returns>Data encrypted</returns>
        private byte[] Encrypted3DesSendMode(byte[] keyValue, byte[] data, int offset, int length)
        {
            // Only whole 8-byte blocks are processed; trailing bytes of a length that is not a
            // multiple of 8 come out as zero.
            var dataToEncrypt = new byte[length];
            Array.Copy(data, offset, dataToEncrypt, 0, length);

            ITripleDESCrypto tripleDesCrypto = this.TripleDesCryptoFactory.Create();
            tripleDesCrypto.ImportKey(keyValue);

            var res = new byte[dataToEncrypt.Length];

            // Send mode deciphers each block instead of enciphering it, so the decryptor is the
            // right transform here.
            ICryptoTransformService tripleDesDecryptor = tripleDesCrypto.CreateDecryptor();
            // The chaining value starts at zero on every call; no state is carried between
            // commands.
            byte[] iv = new byte[8];
            byte[] buffer = new byte[8];

            for (int i = 0; i < dataToEncrypt.Length / 8; i++)
            {
                for (int j = 0; j < iv.Length; j++)
                {
                    // Each plain block is XORed with the previous output block, the first with
                    // zero.
                    buffer[j] = (byte)(dataToEncrypt[8 * i + j] ^ iv[j]);
                }

                // This output is both the result block and the chaining value for the next block.
                iv = tripleDesDecryptor.TransformFinalBlock(buffer, 0, 8);
                Array.Copy(iv, 0, res, 8 * i, 8);
            }

            return res;
        }

        /// <summary>
        /// Decrypted the data receive
        /// </summary>
        /// <param name="keyValue">Key value of the block</param>
        /// <param name="data">Data to decrypted</param>
        /// <param name="offset">Offset of the data</param>
        /// <param name="length">Length of the data</param>
        /// <returns>Data decrypted</returns>
        private byte[] Decrypted3DesReceiveMode(byte[] keyValue, byte[] data, int offset, int length)
        {
            var dataToDecrypt = new byte[length];
            Array.Copy(data, offset, dataToDecrypt, 0, length);

            ITripleDESCrypto tripleDesCrypto = this.TripleDesCryptoFactory.Create();
            tripleDesCrypto.ImportKey(keyValue);

            var decryptedData = new byte[dataToDecrypt.Length];

            ICryptoTransformService tripleDesDecryptor = tripleDesCrypto.CreateDecryptor();

            // Both start at zero, so the first block is XORed with zero.
            var iv = new byte[8];
            var buffer = new byte[8];
            for (int j = 0; j < dataToDecrypt.Length / 8; j++)
            {
                // Store the cipher string
                Array.Copy(buffer, 0, iv, 0, 8);
                
                // The previous cipher block must be saved into iv before this overwrites buffer,
                // or the chaining breaks.
                Array.Copy(dataToDecrypt, j * 8, buffer, 0, 8);

                byte[] tmp = tripleDesDecryptor.TransformFinalBlock(buffer, 0, 8);
                for (int i = 0; i < tmp.Length; i++)
                {
                    // Plain block = deciphered block XOR previous cipher block.
                    decryptedData[j * 8 + i] = (byte)(tmp[i] ^ iv[i]);
                }
                
            }
            return decryptedData;
        }


        /// <summary>
        /// Update the IV (some encryption mode need to update it for each command)
        /// </summary>
        /// <param name="commandToSend">Encrypted command to verify</param>
        public override void UpdateIv(byte[] commandToSend)
        {
        }

        /// <summary>
        /// Add the CMAC to an unencrypted command to send
        /// </summary>
        /// <param name="commandToSend">Unencrypted command to send</param>
        /// <returns>Command to send with CMAC</returns>
        public override byte[] AddCmacToWriteCommand(byte[] commandToSend)
        {
            // Command name and number of file (first 8 bytes) are not concerned by the CMAC calculation
            int macDataLength = commandToSend.Length - 8;

            // The MAC covers only the bytes from offset 8 onward.
            byte[] mac = Mac.GetMacTripleDes(this.SessionKey, commandToSend, 8, macDataLength);
            var cmd = new byte[commandToSend.Length + mac.Length];

            Array.Copy(commandToSend, 0, cmd, 0, commandToSend.Length);
            // Only the first 4 MAC bytes are appended.
            Array.Copy(mac, 0, cmd, commandToSend.Length, 4);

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
            int dataLength = commandToSend.Length - index;
            // The CRC covers only the plain data from index onward; the header before index is
            // neither checked nor enciphered.
            byte[] crc = Crc16.ComputeCrc16(commandToSend, index, dataLength, 0x6363);

            var dataToEncrypt = new byte[dataLength + crc.Length];
            Array.Copy(commandToSend, index, dataToEncrypt, 0, dataLength);
            Array.Copy(crc, 0, dataToEncrypt, dataLength, crc.Length);

            // Padding
            byte[] modifiedCommand = Padding.Add(dataToEncrypt, 0, dataToEncrypt.Length, 8);

            byte[] encipheredPart = this.Encrypted3DesSendMode(this.SessionKey, modifiedCommand, 0, modifiedCommand.Length);
            var cmd = new byte[index + encipheredPart.Length];

            // The header bytes before index are copied unchanged in front of the enciphered part.
            Array.Copy(commandToSend, cmd, index);
            Array.Copy(encipheredPart, 0, cmd, index, encipheredPart.Length);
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

            // Decrypted the key value if encrypted
            newKey = (byte[])this.DecryptKeyValue(newKey).Clone();

            // The key version is stored in the parity bits of the first 8 bytes (and of the last 8 where they repeat them: a DES key stays DES)
            for (int i = 0; i < 8; i++)
            {
                // Bit (7 - i) of the version goes into the lowest bit of byte i; version 0x05 sets
                // it in bytes 5 and 7 only, and bits above 8 are dropped.
                newKey[i] = (byte)((newKey[i] & 0xFE) | ((newKeyVersion >> (7 - i)) & 0x01));
                if ((newKey[i + 8] & 0xFE) == (newKey[i] & 0xFE)) newKey[i + 8] = newKey[i];
            }

            // A null or empty oldKey means the new key is sent as is, without the XOR and the
            // second CRC.
            if (oldKey != null && oldKey.Length != 0)
            {
                oldKey = this.DecryptKeyValue(oldKey);
            }

            // Layout: 0xC4, key number, 16 key bytes, CRC at 18-19, new-key CRC at 20-21 (XOR case
            // only), zeros to 25.
            byte[] cmd = new byte[26];

            cmd[0] = 0xC4;
            cmd[1] = (byte) keyNumber;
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
                Array.Copy(newKey, 0, cmd, 2, 16);
            }

            // This CRC covers the 16 key bytes as sent, XORed or plain.
            byte[] crc = Crc16.ComputeCrc16(cmd, 2, 16, 0x6363);
            Array.Copy(crc, 0, cmd, 18, crc.Length);
            if (oldKey != null && oldKey.Length != 0)
            {
                // This CRC is over the plain new key, not over the XOR.
                byte[] crcKey = Crc16.ComputeCrc16(newKey, 0, 16, 0x6363);
                Array.Copy(crcKey, 0, cmd, 20, crcKey.Length);
            }
            
            // Bytes 2..25 are three 8-byte blocks; the command byte and key number stay plain.
            byte[] temp = this.Encrypted3DesSendMode(this.SessionKey, cmd, 2, 24);
            Array.Copy(temp, 0, cmd, 2, 24);

            byte[] buffer;
            if (!this.CommunicateCommand(cmd, out buffer))
            {
                return false;
            }
            // The reply must be exactly one status byte.
            if (buffer.Length != 1)
            {
                return false;
            }
            // Only transport failure or a wrong reply length return false; every status other than
            // OperationOk throws.
            switch ((DesfireStatus) buffer[0])
            {
                case DesfireStatus.OperationOk:
                    return true;

                case DesfireStatus.NoSuchKey:
                    throw new Exception(StringUtility.Format("{0} is not a valid key number", keyNumber));

                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to change key {0} application {1}", keyNumber, ConvertString.IntToHex(applicationId)));

                default:
                    throw new Exception(StringUtility.Format("Error {0} when change key {1} application {2}", buffer[0], keyNumber, ConvertString.IntToHex(applicationId)));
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

            // The settings byte, its 2-byte CRC and 5 zero bytes fill exactly one 8-byte block
            // after the command byte.
            var cmd = new byte[9];
            cmd[0] = 0x54;
            cmd[1] = (byte)keySettings;

            // The CRC covers the settings byte alone.
            byte[] crc = Crc16.ComputeCrc16(cmd, 1, 1, 0x6363);
            Array.Copy(crc, 0, cmd, 2, crc.Length);

            byte[] data = this.Encrypted3DesSendMode(this.SessionKey, cmd, 1, 8);
            Array.Copy(data, 0, cmd, 1, 8);

            byte[] buffer;
            if (!this.CommunicateCommand(cmd, out buffer))
            {
                return false;
            }

            if (buffer.Length != 1)
            {
                return false;
            }

            // Every status other than OperationOk throws rather than returning false.
            switch ((DesfireStatus) buffer[0])
            {
                case DesfireStatus.OperationOk:
                    return true;

                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to change key settings"));

                default:
                    throw new Exception(StringUtility.Format("Error {0} when change key settings", buffer[0]));
            }
        }
    }
}
