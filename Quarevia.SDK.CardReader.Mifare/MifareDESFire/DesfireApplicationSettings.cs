/*
 * Plain data holder for the settings of a DESFire application: change and directory flags, a
 * change-key number, the key count and the encryption algorithm.
 */
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher;

namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    public class DesfireApplicationSettings
    {
        public bool ConfigurationChangeable;
        public bool NeedAuthenticationToCreateDelete;
        public byte ChangeKeyNumber;
        public bool FreeDirectoryList;
        public bool AllowChangeMasterKey;
        public byte KeyCount;
        public DesfireCipher.EncryptionAlgorithm EncryptionAlgorithm;
    }
}
