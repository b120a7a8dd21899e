namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    /// <summary>
    /// Data peculiar to a media Mifare Desfire
    /// </summary>
    public class MediaDataMifareDesfire
    {
        /// <summary>
        /// Name of Application id value
        /// </summary>
        public const string ApplicationIdName = "ApplicationId";
        /// <summary>
        /// Name of file id value
        /// </summary>
        public const string FileIdName = "FileId";
        /// <summary>
        /// Name of Address value
        /// </summary>
        public const string AddressName = "Address";
        /// <summary>
        /// Name of Key number value
        /// </summary>
        public const string KeyNumberName = "KeyNumber";
        /// <summary>
        /// Name of key value
        /// </summary>
        public const string KeyName = "Key";

        /// <summary>
        /// Application id use for read and write on Media Mifare Desfire
        /// </summary>
        public int ApplicationId;

        /// <summary>
        /// File id use for read and write on Media Mifare Desfire
        /// </summary>
        public int FileId;
        
        /// <summary>
        /// Address of data use for read and write on Media Mifare Desfire
        /// </summary>
        public int Address;

        /// <summary>
        /// Length of data use for read and write on Media Mifare Desfire
        /// </summary>
        public int Length;
        
        /// <summary>
        /// Key number use for read and write on Media Mifare Desfire
        /// </summary>
        public int KeyNumber;
        
        /// <summary>
        /// Key use for read and write on Media Mifare Desfire
        /// </summary>
        public byte[] Key;
    }
}
