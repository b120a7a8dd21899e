/*
 * Hashes whole byte arrays with SHA-1 into 20-byte digests, reusing the one SHA1Managed created
 * with the object for every call.
 */
using System.Security.Cryptography;

namespace Quarevia.SDK.CardReader.Commons.Cryptography.Sha1
{
    public class Sha1Crypto: ISha1Crypto
    {
        readonly SHA1Managed _sha1Managed;

        public Sha1Crypto()
        {
            _sha1Managed = new SHA1Managed();
        }

        public byte[] ComputeHash(byte[] buffer)
        {
            return _sha1Managed.ComputeHash(buffer);
        }
    }
}
