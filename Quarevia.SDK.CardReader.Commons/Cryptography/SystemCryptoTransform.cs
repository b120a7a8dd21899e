/*
 * Adapts a System.Security.Cryptography transform to the SDK ICryptoTransform, forwarding every
 * property and call unchanged. The wrapper owns the inner transform: disposing the wrapper
 * disposes the wrapped one.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography
{
    /// <summary>
    /// Block transform handed on to a transform of System.Security.Cryptography
    /// </summary>
    internal class SystemCryptoTransform : ICryptoTransform
    {
        readonly System.Security.Cryptography.ICryptoTransform _transform;

        public SystemCryptoTransform(System.Security.Cryptography.ICryptoTransform transform)
        {
            _transform = transform;
        }

        public int InputBlockSize { get { return _transform.InputBlockSize; } }

        public int OutputBlockSize { get { return _transform.OutputBlockSize; } }

        public bool CanTransformMultipleBlocks { get { return _transform.CanTransformMultipleBlocks; } }

        public bool CanReuseTransform { get { return _transform.CanReuseTransform; } }

        /// <summary>
        /// Returns the number of bytes written to outputBuffer, as the inner transform reports it.
        /// </summary>
        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            return _transform.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // Returns a new array holding the result of the last block; call it once, at the end
            // of the data.
            return _transform.TransformFinalBlock(inputBuffer, inputOffset, inputCount);
        }

        public void Dispose()
        {
            _transform.Dispose();
        }
    }
}
