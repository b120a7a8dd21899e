namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    /// <summary>
    /// Data peculiar to a media Legic
    /// </summary>
    public class MediaDataLegic
    {
        /// <summary>
        /// Name of Stamp value
        /// </summary>
        public const string StampName = "Stamp";
        /// <summary>
        /// Name of address value
        /// </summary>
        public const string AddressName = "Address";
        /// <summary>
        /// Name of data kind value
        /// </summary>
        public const string DataKindName = "DataKind";

        /// <summary>
        /// Stamp code use for read and write on Media Legic
        /// </summary>
        public byte[] Stamp;

        /// <summary>
        /// Address of data use for read and write on Media Legic
        /// </summary>
        public int Address;
        
        /// <summary>
        /// Length of data use for read and write on Media Legic
        /// </summary>
        public int Length;

        /// <summary>
        /// Kind of data: User or application
        /// </summary>
        public MediaDataKind DataKind;
    }
}
