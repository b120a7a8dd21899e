/*
 * Builds a platform AES transform from the given settings and wraps it as the SDK transform. Mode
 * and padding are cast straight across, so the SDK enums must share their numbers with the
 * System.Security.Cryptography enums.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes
{
    /// <summary>
    /// Rijndael (AES) block transform, handed on to System.Security.Cryptography.Aes
    /// </summary>
    internal class RijndaelManagedTransform : SystemCryptoTransform
    {
        public RijndaelManagedTransform(byte[] key, CipherMode mode, byte[] iv, int blockSize, int feedbackSize, PaddingMode padding, RijndaelManagedTransformMode transformMode)
            : base(Create(key, mode, iv, blockSize, feedbackSize, padding, transformMode))
        {
        }

        static System.Security.Cryptography.ICryptoTransform Create(byte[] key, CipherMode mode, byte[] iv, int blockSize, int feedbackSize, PaddingMode padding, RijndaelManagedTransformMode transformMode)
        {
            var aes = System.Security.Cryptography.Aes.Create();
            aes.BlockSize = blockSize;
            // Feedback size is set only for CFB and OFB; other modes keep the platform default.
            if (mode == CipherMode.CFB || mode == CipherMode.OFB)
                aes.FeedbackSize = feedbackSize;
            aes.Mode = (System.Security.Cryptography.CipherMode)mode;
            aes.Padding = (System.Security.Cryptography.PaddingMode)padding;
            // ECB with no IV gets a block-sized IV, e.g. a 128-bit block gives 16 bytes; ECB
            // itself does not use it.
            if (mode == CipherMode.ECB && iv == null)
                iv = new byte[blockSize / 8];
            return transformMode == RijndaelManagedTransformMode.Encrypt ? aes.CreateEncryptor(key, iv) : aes.CreateDecryptor(key, iv);
        }
    }
}
