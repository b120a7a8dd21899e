/*
 * Narrows a transform down to a single final-block call that returns the transformed bytes.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography
{
    public interface ICryptoTransformService
    {
        byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount);
    }
}
