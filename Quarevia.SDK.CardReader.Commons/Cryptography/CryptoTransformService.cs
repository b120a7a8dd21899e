/*
 * Holds one block transform and passes final-block calls straight to it. A null transform is
 * rejected in the constructor, and the field is readonly, so later calls never meet a null.
 */
using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography
{
    /// <summary>
    /// Service applying a block transform (encryptor or decryptor) to a buffer
    /// </summary>
    public class CryptoTransformService : ICryptoTransformService
    {
        readonly ICryptoTransform _cryptoTransform;

        public CryptoTransformService(ICryptoTransform cryptoTransform)
        {
            if (cryptoTransform == null)
                throw new ArgumentNullException("cryptoTransform");
            _cryptoTransform = cryptoTransform;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            return _cryptoTransform.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
        }
    }
}
