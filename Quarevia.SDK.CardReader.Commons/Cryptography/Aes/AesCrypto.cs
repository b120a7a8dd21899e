using System;
using System.Security.Cryptography;
using Quarevia.SDK.CardReader.Commons.Cryptography.Key;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes
{
    /// <summary>
    /// AES with no padding: every buffer given to TransformFinalBlock must be a whole number of
    /// 16-byte blocks. The mode is CBC, the default of RijndaelManaged.
    /// </summary>
    public class AesCrypto : IAesCrypto
    {
        readonly RijndaelManaged _aesCryptoServiceProvider;

        public AesCrypto()
        {
            // Because the mode stays CBC, ImportIv must be called before CreateEncryptor or
            // CreateDecryptor. Otherwise the null IV makes them throw ArgumentNullException.
            _aesCryptoServiceProvider = new RijndaelManaged {Padding = PaddingMode.None};
        }

        #region Public methods

		public void ImportKey(byte[] key)
		{
            // The key is kept as a copy, so later changes to the caller's array do not reach it.
            // Its length is checked only when a transform is created, and it must be 16 or 32
            // bytes.
            _aesCryptoServiceProvider.Key = CryptoKey.ImportKey(new Session("AES", MechanismType.AES_ECB), key, CryptoKey.KeyClass.Secret, CryptoKey.KeyType.AES, false);
		}

        public void ImportIv(byte[] iv)
        {
            // The IV is stored as the same array, not a copy. With the 128-bit block, System AES
            // rejects an IV that is not 16 bytes long.
            _aesCryptoServiceProvider.IV = iv;
        }

        public ICryptoTransformService CreateEncryptor()
        {
            // Each call builds a new transform from the current key and IV. Importing a new IV
            // later does not change transforms created before.
            return new CryptoTransformService(_aesCryptoServiceProvider.CreateEncryptor());
        }

        public ICryptoTransformService CreateDecryptor()
        {
            return new CryptoTransformService(_aesCryptoServiceProvider.CreateDecryptor());
        }
        #endregion
    }

    // Summary:
    //     Specifies the type of algorithm transformations to create. This class is
    //     sealed.
    sealed internal class RijndaelManaged
    {
        private byte[] _key;

        // Summary:
        //     Initializes a new instance of the RijndaelManaged class.
        public RijndaelManaged()
        {
            // Defaults: CBC and no padding. AesCrypto relies on both.
            this.Padding = PaddingMode.None;
            Mode = CipherMode.CBC;
        }

        #region Public methods

        // Summary:
        //     Creates a symmetric Rijndael decryptor object using the current key and the
        //     specified initialization vector (IV).
        //
        // Parameters:
        //   rgbKey:
        //     The key to use for the symmetric algorithm decryption.
        //
        //   rgbIV:
        //     The initialization vector to use for the symmetric algorithm decryption.
        //
        // Returns:
        //     A symmetric Rijndael decryptor object.
        public ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
        {
            // The feedback size comes from the IV length: a 16-byte IV gives 16 * 8 = 128 bits. It
            // is only used for CFB and OFB.
            return NewEncryptor(rgbKey, Mode, rgbIV, rgbIV.Length * 8, RijndaelManagedTransformMode.Decrypt);
        }

        // Summary:
        //     Creates a symmetric Rijndael encryptor object using the current key and the
        //     specified initialization vector (IV).
        //
        // Parameters:
        //   rgbKey:
        //     The key to use for the symmetric algorithm encryption.
        //
        //   rgbIV:
        //     The initialization vector to use for the symmetric algorithm encryption.
        //
        // Returns:
        //     A symmetric Rijndael encryptor object.
        public ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            return NewEncryptor(rgbKey, Mode, rgbIV, rgbIV.Length * 8, RijndaelManagedTransformMode.Encrypt);
        }

        // Summary:
        //     Creates a symmetric Rijndael decryptor object using the current Key and initialization
        //     vector (IV) properties.
        //
        // Returns:
        //     A symmetric Rijndael decryptor object.
        public ICryptoTransform CreateDecryptor()
        {
            // FeedbackSizeValue is 128 once a key has been set. A null key throws in NewEncryptor
            // before the value matters.
            return NewEncryptor(this.Key, Mode, IV, FeedbackSizeValue, RijndaelManagedTransformMode.Decrypt);
        }

        // Summary:
        //     Creates a symmetric Rijndael encryptor object using the current Key and initialization
        //     vector (IV) properties.
        //
        // Returns:
        //     A symmetric Rijndael encryptor object.
        public ICryptoTransform CreateEncryptor()
        {
            return NewEncryptor(this.Key, Mode, IV, FeedbackSizeValue, RijndaelManagedTransformMode.Encrypt);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Only 16- or 32-byte keys are accepted. Any other length, 24 included, throws. A null IV
        /// is allowed only in ECB.
        /// </summary>
        ICryptoTransform NewEncryptor(byte[] rgbKey, CipherMode mode, byte[] rgbIV, int feedbackSize, RijndaelManagedTransformMode encryptMode)
        {
            if (rgbKey == null)
                throw new ArgumentNullException("rgbKey");
            if ((mode != CipherMode.ECB) && (rgbIV == null))
                throw new ArgumentNullException("rgbIV");
            switch (rgbKey.Length)
            {
                case 16:
                case 32:
                    // The AES block is always 128 bits, whatever the key length.
                    BlockSizeValue = 128;
                    FeedbackSizeValue = BlockSizeValue;
                    return new RijndaelManagedTransform(rgbKey, mode, rgbIV, BlockSizeValue, feedbackSize, Padding, encryptMode);
                default:
                    throw new Exception(string.Format("Key size ({0}) not valid",rgbKey.Length));
            }
        }
        #endregion

        #region Properties

        // Summary:
        //     Gets or sets the block cipher mode to use for encryption.
        //
        // Returns:
        //     A System.Security.Cryptography.CipherMode enumeration value. The default
        //     value is System.Security.Cryptography.CipherMode.CBC.
        public CipherMode Mode { get; set; }

        // Summary:
        //     Gets or sets the padding mode used in the symmetric algorithm.
        //
        // Returns:
        //     A System.Security.Cryptography.PaddingMode enumeration value. The default
        //     is System.Security.Cryptography.PaddingMode.None.
        public PaddingMode Padding { get; set; }

        // Summary:
        //     Gets or sets the initialization vector (IV) for the symmetric algorithm.
        //
        // Returns:
        //     The initialization vector (IV) to use for the algorithm.
        public byte[] IV { get; set; }

        // Summary:
        //     Gets or sets the secret key for the symmetric algorithm.
        //
        // Returns:
        //     The secret key to use for the symmetric algorithm.
        public byte[] Key 
        { 
            get
            {
                return _key;
            }
            set
            {
                // This is a reference comparison: assigning the same array again leaves the state
                // unchanged.
                if (_key == value)
                    return;
                _key = value;
                BlockSizeValue = 128;
                FeedbackSizeValue = BlockSizeValue;
            }
        }

        int FeedbackSizeValue { get; set; }
        
        int BlockSizeValue {get; set;}

        #endregion
    }
}
