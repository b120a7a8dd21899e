namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    /// <summary>
    /// Format of a text on the media.
    /// </summary>
    public class ManagerFormatText
    {
        public ManagerTextCharset Charset { get; set; }
        public ManagerBaseNumber InputBase { get; set; }

        /// <summary>
        /// Stored as given; Utf8 is the only charset the enum offers.
        /// </summary>
        public ManagerFormatText(ManagerTextCharset charset, ManagerBaseNumber inputBase)
        {
            Charset = charset;
            InputBase = inputBase;
        }
    }
}
