/*
 * Reads and writes a byte range inside a single 16-byte Mifare Classic block, and checks card
 * authentication, through the Legic 4000 command set held in CommunicateCommand. ReadData and
 * WriteData first turn the request's "MifareClassic" media type entry into a configuration (block,
 * address, length, key, key type) with GetMediaDataConfiguration. They then authenticate that
 * block with key A or B before reading it, or before reading and rewriting it. Authentification
 * parses its own parameter list and can skip the card call entirely. Keys given as 26 bytes
 * starting 0x00 0x01 are unwrapped by DecryptKeyValue, and any other key bytes are used as given;
 * CommunicateCommand is used without a null check, so it must be set before any public method
 * runs.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Commons.MediaAuthentication;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;

namespace Quarevia.SDK.CardReader.Legic4000.MifareClassic
{
    /// <summary>
    /// Manages Media : Mifare Classic
    /// </summary>
    public class MifareClassicCommand : IMifareClassicCommand
    {
        /// <summary>
        /// Command Object
        /// </summary>
        public ICommandSetLegic4000 CommunicateCommand { get; set; }
        /// <summary>
        /// Read Data From This Media Type
        /// </summary>
        /// <param name="mediaData">Media Contains parameters to Read Data</param>
        /// <returns>Return Media Contains data read</returns>
        public IMediaData ReadData(IMediaData mediaData)
        {
            MediaDataMifareClassic mediaConfig;
            IMediaData errorMediaData;
            // When parsing fails, the ConfigurationError result built inside
            // GetMediaDataConfiguration is returned as is, and no card command is sent.
            if (!GetMediaDataConfiguration(mediaData, out mediaConfig, out errorMediaData))
            {
                return errorMediaData;
            }
            //Retrive Type of MifareKey
            MifareClassicKeyType typeMifareKey = MifareClassicKeyType.KeyA;
            // Only key type B selects key B; every other parsed value keeps key A.
            if (mediaConfig.KeyType == MediaDataMifareClassic.MifareKeyType.B)
            {
                typeMifareKey = MifareClassicKeyType.KeyB;
            }
            // Data read
            Byte[] blockData = new Byte[16];
            // The && short-circuits, so the block is read only after authentication on that same
            // block succeeds; if either step fails, control falls through to the SecurityError
            // result below.
            if (CommunicateCommand.AuthenticateTxpMifareClassic((byte)mediaConfig.BlockId, typeMifareKey, mediaConfig.Key) && CommunicateCommand.Mifare(MifareCmd.Read, (Byte)mediaConfig.BlockId, ref blockData))
            {
                Byte[] newDataByte = new Byte[mediaConfig.Length];
                // Takes Length bytes starting at Address from the 16-byte block; for example
                // Address 4 and Length 8 return bytes 4 to 11. GetMediaDataConfiguration has
                // already rejected any range where Address + Length exceeds 16.
                Array.Copy(blockData, mediaConfig.Address, newDataByte, 0, mediaConfig.Length);
                return new MediaData
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.NoError,
                    Value = newDataByte
                };
            }
            // Authentication failure and read failure are not told apart: both give SecurityError
            // with an empty value.
            return new MediaData
            {
                Action = mediaData.Action,
                Name = mediaData.Name,
                MediaTypeDatas = mediaData.MediaTypeDatas,
                Status = MediaActionStatus.SecurityError,
                Value = new Byte[0]
            };
        }

        /// <summary>
        /// Write Data From This Media Type
        /// </summary>
        /// <param name="mediaData">Media Contains parameters and new data to Write</param>
        /// <returns>Return data wrote</returns>
        public IMediaData WriteData(IMediaData mediaData)
        {
            MediaDataMifareClassic mediaConfig;
            IMediaData errorMediaData;
            if (!GetMediaDataConfiguration(mediaData, out mediaConfig, out errorMediaData))
            {
                return errorMediaData;
            }
            //Retrive Type of MifareKey
            MifareClassicKeyType typeMifareKey = MifareClassicKeyType.KeyA;
            if (mediaConfig.KeyType == MediaDataMifareClassic.MifareKeyType.B)
            {
                typeMifareKey = MifareClassicKeyType.KeyB;
            }
            // The whole block is read before writing so that the bytes outside the target range
            // keep their current card values.
            Byte[] blockData = new Byte[16];

            if (CommunicateCommand.AuthenticateTxpMifareClassic((byte)mediaConfig.BlockId, typeMifareKey, mediaConfig.Key))
            {
                if (CommunicateCommand.Mifare(MifareCmd.Read, (Byte)mediaConfig.BlockId, ref blockData))
                {
                    // Overlays the first Length bytes of the caller's value at Address; with
                    // Address 2 and Length 3, block bytes 2 to 4 change and the other 13 are
                    // written back unchanged.
                    Array.Copy(mediaData.Value, 0, blockData, mediaConfig.Address, mediaConfig.Length);
                    // The full 16-byte block is written back, not just the changed range.
                    if (CommunicateCommand.Mifare(MifareCmd.Write, (Byte)mediaConfig.BlockId, ref blockData))
                    {
                        // On success the returned Value is the caller's own input array, not the
                        // block that was written.
                        return new MediaData
                        {
                            Action = mediaData.Action,
                            Name = mediaData.Name,
                            MediaTypeDatas = mediaData.MediaTypeDatas,
                            Status = MediaActionStatus.NoError,
                            Value = mediaData.Value
                        };
                    }
                }
            }
            // A failure in any of the three card steps (authenticate, read, write) ends here with
            // SecurityError.
            return new MediaData
            {
                Action = mediaData.Action,
                Name = mediaData.Name,
                MediaTypeDatas = mediaData.MediaTypeDatas,
                Status = MediaActionStatus.SecurityError,
                Value = new Byte[0]
            };
        }

        /// <summary>
        /// Check Media Authentication
        /// </summary>
        /// <param name="parameters">Media Authentication Parameters</param>
        /// <returns>Return True if Media is authentificate</returns>
        public Boolean Authentification(IParameterList parameters)
        {
            MediaAuthenticationMifareClassic authenticationConfig;
            // Invalid or missing parameters make authentication fail, never pass.
            if (!GetMediaAuthenticationConfiguration(parameters, out authenticationConfig))
            {
                return false;
            }
            // When authentication is switched off in the parameters, the result is true and the
            // card is not contacted.
            if (!authenticationConfig.Authentication)
            {
                return true;
            }
            //Retrive Type of MifareKey
            MifareClassicKeyType typeMifareKey = MifareClassicKeyType.KeyA;
            if (authenticationConfig.KeyType == MediaAuthenticationMifareClassic.MifareKeyType.B)
            {
                typeMifareKey = MifareClassicKeyType.KeyB;
            }
            return CommunicateCommand.AuthenticateTxpMifareClassic((byte)authenticationConfig.BlockId, typeMifareKey, authenticationConfig.Key);
        }
        /// <summary>
        /// Retrive Mifare Parameters from ParametersList
        /// </summary>
        /// <param name="authenticationData">Authentication Parameters</param>
        /// <param name="authenticationConfig">Authentication Configuration Object for MifareClassic</param>
        /// <returns>Return True if Authentication Configuration retrived is correct</returns>
        private static Boolean GetMediaAuthenticationConfiguration(IParameterList authenticationData, out MediaAuthenticationMifareClassic authenticationConfig)
        {
            authenticationConfig = new MediaAuthenticationMifareClassic();
            try
            {
                // A missing "Authentication" parameter gives an empty string, which leaves
                // authentication on; only "false" or "0", in any letter case, turn it off.
                string authentication = authenticationData.Contains("Authentication") ? authenticationData["Authentication"].ToLower() : String.Empty;

                if (authentication == "false" || authentication == "0")
                {
                    authenticationConfig.Authentication = false;
                    // Returns early, so BlockId, Key and KeyType are neither read nor required
                    // when authentication is off.
                    return true;
                }
                authenticationConfig.Authentication = true;
            }
            catch (Exception)
            {
                // If reading the flag throws, authentication stays on and parsing continues.
                authenticationConfig.Authentication = true;
            }
            try
            {
                authenticationConfig.BlockId = ConvertString.ToInt32(authenticationData["BlockId"]);
                //Retrive Key
                Byte[] key = DecryptKeyValue(ConvertString.HexToByteArray(authenticationData["Key"]));
                authenticationConfig.Key = new Byte[key.Length];
                // Only "A", "a", "B" or "b" are accepted; any other value throws, and the catch
                // below turns that into a false result.
                switch (authenticationData["KeyType"])
                {
                    case "A":
                    case "a":
                        authenticationConfig.KeyType = MediaAuthenticationMifareClassic.MifareKeyType.A;
                        Array.Copy(key, 0, authenticationConfig.Key, 0, key.Length);
                        break;
                    case "B":
                    case "b":
                        authenticationConfig.KeyType = MediaAuthenticationMifareClassic.MifareKeyType.B;
                        Array.Copy(key, 0, authenticationConfig.Key, 0, key.Length);
                        break;
                    default:
                        throw new ConfigurationException(authenticationData["KeyType"] + " is not a valid parameter for " + authenticationData["KeyType"]);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as a missing parameter, a bad number, bad hex or an invalid
                // key type, clears the configuration and returns false.
                authenticationConfig = null;
                return false;
            }
        }

        /// <summary>
        /// Retrive Mifare Parameters from ParametersList
        /// </summary>
        /// <param name="mediaData">Contains Parameters</param>
        /// <param name="mediaConfig">Configuration object Mifare Classic</param>
        /// <param name="errorMediaData">MediaData error</param>
        /// <returns>Return True if Media Parameters retrived is correct</returns>
        private Boolean GetMediaDataConfiguration(IMediaData mediaData, out MediaDataMifareClassic mediaConfig, out IMediaData errorMediaData)
        {
            mediaConfig = new MediaDataMifareClassic();
            try
            {
                // Entries are scanned in order, and only the first one named "MifareClassic" is
                // used.
                for (int i = 0; i < mediaData.MediaTypeDatas.Count; i++)
                {
                    if (mediaData.MediaTypeDatas[i].Name == "MifareClassic")
                    {
                        // Length comes from the media type entry itself, while Address and BlockId
                        // come from its parameter list.
                        mediaConfig.Length = mediaData.MediaTypeDatas[i].Length;
                        IParameterList param = mediaData.MediaTypeDatas[i].Parameters;
                        mediaConfig.Address = Convert.ToInt32(param["Address"]);
                        mediaConfig.BlockId = Convert.ToInt32(param["BlockId"]);
                        // Example: Address 10 with Length 8 reaches 18, past the 16-byte block, so
                        // the request is rejected as a configuration error.
                        if (mediaConfig.Address + mediaConfig.Length > 16)
                            throw new ConfigurationException("Address and length exceed the block");
                        //Retrive Key
                        Byte[] key = DecryptKeyValue(ConvertString.HexToByteArray(param["Key"]));
                        mediaConfig.Key = new Byte[key.Length];
                        switch (param["KeyType"])
                        {
                            case "A":
                            case "a":
                                mediaConfig.KeyType = MediaDataMifareClassic.MifareKeyType.A;
                                Array.Copy(key, 0, mediaConfig.Key, 0, key.Length);
                                break;
                            case "B":
                            case "b":
                                mediaConfig.KeyType = MediaDataMifareClassic.MifareKeyType.B;
                                Array.Copy(key, 0, mediaConfig.Key, 0, key.Length);
                                break;
                            default:
                                throw new ConfigurationException(param["KeyType"] + " is not a valid parameter for " + param["KeyType"]);
                        }
                        errorMediaData = null;
                        return true;
                    }
                }
                // No entry named "MifareClassic" found: the result is a ConfigurationError that
                // carries back the caller's original value.
                mediaConfig = null;
                errorMediaData = new MediaData
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.ConfigurationError,
                    Value = mediaData.Value
                };
                return false;
            }
            catch (Exception)
            {
                // Every exception during parsing ends in the same ConfigurationError result as a
                // missing entry.
                mediaConfig = null;
                errorMediaData = new MediaData
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.ConfigurationError,
                    Value = mediaData.Value
                };
                return false;
            }
        }
        /// <summary>
        /// Unwraps a key given as 26 bytes: a two-byte header 0x00 0x01 followed by 24 bytes of
        /// triple DES ciphertext. The first 16 decrypted bytes are the key, and the last 8 must
        /// match the first 8 bytes of that key's SHA-1 hash; the method returns the 16-byte key on
        /// a match and null otherwise.
        /// </summary>
        private static Byte[] DecryptKeyValue(Byte[] keyValue)
        {
            if (keyValue.Length == 26 & keyValue[0] == 0 & keyValue[1] == 1)
            {
                Byte[] encryptedKey = new Byte[24];
                Array.Copy(keyValue, 2, encryptedKey, 0, 24);
                ITripleDESCrypto crypto = (new TripleDESCryptoFactory()).Create();
                Byte[] cryptoKeyByte = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                crypto.ImportKey(cryptoKeyByte);
                // The steps below read 24 bytes from this decrypted result: 16 bytes of key
                // followed by 8 bytes of check value.
                Byte[] initialValue = crypto.CreateDecryptor().TransformFinalBlock(encryptedKey, 0, encryptedKey.Length);

                Byte[] ivPattern = new Byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                for (int i = 0; i < ivPattern.Length; i++)
                {
                    // Only the first eight decrypted bytes are XORed with the ivPattern bytes,
                    // before the key is copied out.
                    initialValue[i] = (byte)(initialValue[i] ^ ivPattern[i]);
                }
                Byte[] keyBuffer = new Byte[0x10];
                Array.Copy(initialValue, 0, keyBuffer, 0, 0x10);
                // SHA-1 yields 20 bytes; only its first 8 are compared with the stored check
                // bytes.
                Byte[] keyHash = (new Sha1CryptoFactory()).Create().ComputeHash(keyBuffer);
                byte[] expectedHash = new Byte[8];
                Array.Copy(initialValue, 16, expectedHash, 0, 8);
                for (int j = 0; j < expectedHash.Length; j++)
                {
                    if (keyHash[j] != expectedHash[j])
                    {
                        // A mismatch returns null; both callers then fail, so the request is
                        // reported as a configuration error or authentication returns false.
                        return null;
                    }
                }
                return keyBuffer;
            }
            // Any input without the 26-byte wrapped form, such as a plain 6-byte key, is returned
            // unchanged and used directly as the key.
            return keyValue;
        }
    }
}
