/*
 * Declares a disposable block transform. Callers feed blocks through TransformBlock into an output
 * buffer they supply, then finish with TransformFinalBlock, which returns the last output as an
 * array.
 */
using System;

namespace Quarevia.SDK.CardReader.Commons.Cryptography
{
    public interface ICryptoTransform : IDisposable
    {
        int InputBlockSize { get; }

        int OutputBlockSize { get; }

        bool CanTransformMultipleBlocks { get; }

        bool CanReuseTransform { get; }

        int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset);

        byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount);
    }
}
