using System;
using System.Linq;
using System.Security.Cryptography;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
using Quarevia.SDK.CardReader.Commons.MediaAuthentication;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;

namespace Quarevia.SDK.CardReader.Legic2000.MifareClassic
{
	/// <summary>
	/// Reads and writes one 16-byte Mifare Classic block through CommunicateCommand. ReadData and
	/// WriteData use the card stored by the last successful Authentification.
	/// </summary>
	public class MifareClassicCommand : IMifareClassicCommand
	{
		public ICommandSet2000 CommunicateCommand
		{
			get;
			set;
		}

		/// <summary>
		/// Null until Authentification succeeds, and cleared again at the start of every
		/// Authentification call.
		/// </summary>
		private TxpData _txp;

		/// <summary>
		/// Returns ConfigurationError when the parameters cannot be parsed, and CommunicationError
		/// with an empty value when any reader step returns false. Only bytes Address to
		/// Address+Length-1 of the block are returned.
		/// </summary>
		public IMediaData ReadData(IMediaData mediaData)
		{
			MediaDataMifareClassic mediaConfig;
			IMediaData errorMediaData;

			if (!GetMediaDataConfiguration(mediaData, out mediaConfig, out errorMediaData))
			{
				return errorMediaData;
			}

			// Bit 7 selects key B. Masking with 0x7F below gives the same first argument for both
			// key types, e.g. 0x82 & 0x7F = 0x02.
			byte mode = mediaConfig.KeyType == MediaDataMifareClassic.MifareKeyType.A ? (byte) 0x02 : (byte) 0x82;
			byte[] mifareData = new byte[16];

			// The three steps run in order and stop at the first false: load the key, select the
			// card with it, then read the block.
			if (	CommunicateCommand.SetParameterUserKey(mode & 0x7F, false, TxpKeyType.MifareCrypto1, mediaConfig.Key)
			    &&  CommunicateCommand.SelectTxp(_txp, SelectTxpMode.MifareClassic, mode, (byte)mediaConfig.BlockId)
				&&	CommunicateCommand.Mifare(MifareCmd.Read, (byte)mediaConfig.BlockId, ref mifareData))
			{
				byte[] dataResult = new byte[mediaConfig.Length];
				// GetMediaDataConfiguration rejected Address + Length above 16, so the slice stays
				// inside the block; e.g. Address 4 with Length 8 copies bytes 4 to 11.
				Array.Copy(mifareData, mediaConfig.Address, dataResult, 0, mediaConfig.Length);

				return new MediaData
				{
					Action = mediaData.Action,
					Name = mediaData.Name,
					MediaTypeDatas = mediaData.MediaTypeDatas,
					Status = MediaActionStatus.NoError,
					Value = dataResult
				};
			}
			return new MediaData
			{
				Action = mediaData.Action,
				Name = mediaData.Name,
				MediaTypeDatas = mediaData.MediaTypeDatas,
				Status = MediaActionStatus.CommunicationError,
				Value = new byte[0]
			};
		}


		/// <summary>
		/// Writes Value into part of a block by read-modify-write. The whole block is read, the
		/// slice is overwritten, and the whole block is written back, so bytes outside the slice
		/// keep their card values.
		/// </summary>
		public IMediaData WriteData(IMediaData mediaData)
		{
			MediaDataMifareClassic mediaConfig;
			IMediaData errorMediaData;

			if (!GetMediaDataConfiguration(mediaData, out mediaConfig, out errorMediaData)) 
			{
				return errorMediaData;
			}

			// Write uses mode 0x03/0x83, read uses 0x02/0x82 and authentication uses 0x01/0x81, so
			// each operation loads its key under its own first argument.
			byte mode = mediaConfig.KeyType == MediaDataMifareClassic.MifareKeyType.A ? (byte) 0x03 : (byte) 0x83;
			byte[] mifareData = new byte[16];

			if (	CommunicateCommand.SetParameterUserKey(mode & 0x7F, false, TxpKeyType.MifareCrypto1, mediaConfig.Key)
			    &&	CommunicateCommand.SelectTxp(_txp, SelectTxpMode.MifareClassic, mode, (byte)mediaConfig.BlockId)
				&&	CommunicateCommand.Mifare(MifareCmd.Read, (byte)mediaConfig.BlockId, ref mifareData))
			{
				// Value must hold at least Length bytes; only its first Length bytes land at
				// Address.
				Array.Copy(mediaData.Value, 0, mifareData, mediaConfig.Address, mediaConfig.Length);

				if (CommunicateCommand.Mifare(MifareCmd.Write, (byte)mediaConfig.BlockId, ref mifareData))
				{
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
			return new MediaData 
			{
				Action = mediaData.Action,
				Name = mediaData.Name,
				MediaTypeDatas = mediaData.MediaTypeDatas,
				Status = MediaActionStatus.CommunicationError,
				Value = new byte[0]
			};

		}

		/// <summary>
		/// Returns false and leaves no card stored when the parameters are unusable or when key
		/// loading or selection fails. With Authentication off, the card is stored without any
		/// reader exchange.
		/// </summary>
		public bool Authentification(TxpData txp, IParameterList parameters)
		{
			_txp = null;
			MediaAuthenticationMifareClassic authenticationConfig;

			if (!GetMediaAuthenticationConfiguration(parameters, out authenticationConfig))
			{
				return false;
			}

			if (!authenticationConfig.Authentication)
			{
				_txp = txp;
				return true;
			}

			byte mode = authenticationConfig.KeyType == MediaAuthenticationMifareClassic.MifareKeyType.A ? (byte)0x01 : (byte)0x81;
			var result = CommunicateCommand.SetParameterUserKey(mode & 0x7F, false, TxpKeyType.MifareCrypto1, authenticationConfig.Key)
				&& CommunicateCommand.SelectTxp(txp, SelectTxpMode.MifareClassic, mode, (byte) authenticationConfig.BlockId);
			if (result)
			{
				_txp = txp;
			}
			return result;
		}

		/// <summary>
		/// Parses Authentication, BlockId, Key (hex) and KeyType. Authentication stays on unless
		/// the parameter reads "false" or "0" in any letter case; a missing or unreadable value
		/// keeps it on. Any other parse failure returns false with a null config.
		/// </summary>
		static private bool GetMediaAuthenticationConfiguration(IParameterList authenticationData,
			out MediaAuthenticationMifareClassic authenticationConfig)
		{
			authenticationConfig = new MediaAuthenticationMifareClassic();

			try
			{
				//Security
				var authentication = authenticationData.Contains("Authentication") ? authenticationData["Authentication"].ToLower() : String.Empty;
				if (authentication == "false" || authentication == "0")
				{
					authenticationConfig.Authentication = false;
					return true;
				}
				authenticationConfig.Authentication = true; //Security if parameter missing
			}
			catch (Exception)
			{
				authenticationConfig.Authentication = true;
			}
			try
			{
				authenticationConfig.BlockId = authenticationData["BlockId"].ToInt32();

				// A wrapped key that fails its checksum comes back null; the Array.Copy below then
				// throws and the method returns false.
				byte[] byteKey = DecryptKeyValue(authenticationData["Key"].HexToByteArray());

				// Key A goes from byte 0 and key B from byte 8 of this 32-byte buffer. A key B
				// longer than 24 bytes makes the copy throw, which returns false.
				authenticationConfig.Key = new byte[32];
				switch (authenticationData["KeyType"])
				{
					case "A":
					case "a":
						authenticationConfig.KeyType = MediaAuthenticationMifareClassic.MifareKeyType.A;

						Array.Copy(byteKey, 0, authenticationConfig.Key, 0, byteKey.Length);
						break;

					case "B":
					case "b":
						authenticationConfig.KeyType = MediaAuthenticationMifareClassic.MifareKeyType.B;

						Array.Copy(byteKey, 0, authenticationConfig.Key, 8, byteKey.Length);
						break;

					default:
						throw new ConfigurationException(authenticationData["KeyType"] + " is not a valid parameter for " +
						                                 authenticationData["KeyType"]);
				}

				return true;

			}
			catch (Exception)
			{
				authenticationConfig = null;
				return false;
			}
		}

		/// <summary>
		/// Takes the first MediaTypeDatas entry named "MifareClassic" and ignores later ones. No
		/// such entry, or any exception while parsing, yields ConfigurationError carrying the
		/// caller's Value.
		/// </summary>
		private bool GetMediaDataConfiguration(IMediaData mediaData, out MediaDataMifareClassic mediaConfig, out IMediaData errorMediaData)
		{
			mediaConfig = new MediaDataMifareClassic();

			try
			{

				for (int i = 0; i < mediaData.MediaTypeDatas.Count; i++)
					{
						if (mediaData.MediaTypeDatas[i].Name == "MifareClassic")
						{
							var parameters = mediaData.MediaTypeDatas[i].Parameters;
							mediaConfig.Length = mediaData.MediaTypeDatas[i].Length;
							mediaConfig.Address = Convert.ToInt32(parameters["Address"]);
							mediaConfig.BlockId = Convert.ToInt32(parameters["BlockId"]);
							// A block holds 16 bytes; e.g. Address 10 with Length 8 would reach
							// byte 17 and is rejected.
							if (mediaConfig.Address + mediaConfig.Length > 16)
								throw new ConfigurationException("Address and length exceed the block");
							mediaConfig.Key = new byte[32];

							byte[] byteKey = DecryptKeyValue(parameters["Key"].HexToByteArray());

							switch (parameters["KeyType"])
							{
								case "A":
								case "a":
									mediaConfig.KeyType = MediaDataMifareClassic.MifareKeyType.A;

									Array.Copy(byteKey, 0, mediaConfig.Key, 0, byteKey.Length);
									break;

								case "B":
								case "b":
									mediaConfig.KeyType = MediaDataMifareClassic.MifareKeyType.B;

									Array.Copy(byteKey, 0, mediaConfig.Key, 8, byteKey.Length);
									break;

								default:
									throw new ConfigurationException(parameters["KeyType"] + " is not a valid parameter for " + parameters["KeyType"]);
							}

							errorMediaData = null;
							return true;
						}
					}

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
		/// A 26-byte value starting 0x00 0x01 is treated as wrapped, with 24 encrypted bytes
		/// following. Any other value is returned unchanged as the plain key.
		/// </summary>
		private static byte[] DecryptKeyValue(byte[] keyValue)
		{
			if (keyValue.Length == 26 & keyValue[0] == 0 & keyValue[1] == 1)
			{
				var encrypted = new byte[24];
				Array.Copy(keyValue, 2, encrypted, 0, 24);

				ITripleDESCrypto desCrypto = (new TripleDESCryptoFactory()).Create();
				desCrypto.ImportKey(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
				var decrypted = desCrypto.CreateDecryptor().TransformFinalBlock(encrypted, 0, encrypted.Length);

				var mask = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
				for (int i = 0; i < mask.Length; i++)
					decrypted[i] = (byte) (decrypted[i] ^ mask[i]);

				// The first 16 decrypted bytes are the key. The last 8 must match the first 8
				// bytes of the SHA-1 hash of that key, otherwise null is returned.
				var key = new byte[16];
				Array.Copy(decrypted, 0, key, 0, 16);

				var hash = (new Sha1CryptoFactory()).Create().ComputeHash(key);

				var sum = new byte[8];
				Array.Copy(decrypted, 16, sum, 0, 8);

				for (int i = 0; i < sum.Length; i++)
				{
					if (hash[i] != sum[i])
					{
						return null;
					}
				}

				return key;
			}
			else
			{
				return keyValue;
			}
		}
	}
}
