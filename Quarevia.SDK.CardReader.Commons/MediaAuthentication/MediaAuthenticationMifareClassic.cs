namespace Quarevia.SDK.CardReader.Commons.MediaAuthentication
{
    /// <summary>
    /// Authentication peculiar to a media Mifare classic
    /// </summary>
    public class MediaAuthenticationMifareClassic
    {
        /// <summary>
        /// A and B carry explicit values 0 and 1; code that converts them to or from int depends on
        /// these values. All fields are public and unchecked, and Key is kept as the array given.
        /// </summary>
        public enum MifareKeyType
        {
            /// <summary>
            /// Key A type
            /// </summary>
            A = 0,

            /// <summary>
            /// Key B type
            /// </summary>
            B = 1
        }

        /// <summary>
        /// True if the media must be authenticated
        /// </summary>
        public bool Authentication;

        /// <summary>
        /// Block id used for the authentication on Media Mifare Classic
        /// </summary>
        public int BlockId;

        /// <summary>
        /// Type of key used for the authentication on Media Mifare Classic
        /// </summary>
        public MifareKeyType KeyType;

        /// <summary>
        /// Key used for the authentication on Media Mifare Classic (key A at 0, key B at 8)
        /// </summary>
        public byte[] Key;
    }
}
