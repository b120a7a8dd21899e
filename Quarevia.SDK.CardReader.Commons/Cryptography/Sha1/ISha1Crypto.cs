/*
 * Declares a single operation that computes a SHA-1 hash over a whole buffer.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Sha1
{
    public interface ISha1Crypto
    {
        byte[] ComputeHash(byte[] buffer);
    }
}
