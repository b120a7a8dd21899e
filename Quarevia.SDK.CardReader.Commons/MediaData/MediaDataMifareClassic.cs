namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    /// <summary>
    /// Data peculiar to a media Mifare classic
    /// </summary>
    public class MediaDataMifareClassic
    {
        /// <summary>
        /// The explicit values keep A = 0 and B = 1 fixed if the members are reordered. Any code
        /// that casts this enum to or from int relies on these numbers, so changing them changes
        /// which key type an int means.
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
        /// Name of BlockId value
        /// </summary>
        public const string BlockIdName = "BlockId";
        /// <summary>
        /// Name of key type value
        /// </summary>
        public const string KeyTypeName = "KeyType";
        /// <summary>
        /// Name of key value
        /// </summary>
        public const string KeyName = "Key";
        /// <summary>
        /// Name of address value
        /// </summary>
        public const string AddressName = "Address";

        /// <summary>
        /// Block id use for read and write on Media Mifare Classic
        /// </summary>
        public int BlockId;

        /// <summary>
        /// Type of key use for read and write on Media Mifare Classic
        /// </summary>
        public MifareKeyType KeyType;

        /// <summary>
        /// Key use for read and write on Media Mifare Classic
        /// </summary>
        public byte[] Key;

        /// <summary>
        /// Address of data use for read and write on Media Mifare Classic
        /// </summary>
        public int Address;

        /// <summary>
        /// Length of data use for read and write on Media Mifare Classic
        /// </summary>
        public int Length;
    }
}
