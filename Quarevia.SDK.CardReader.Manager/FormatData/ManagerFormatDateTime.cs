namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    /// <summary>
    /// Format of a date/time on the media (D, M, Y, H, m, s; other characters are separators of the text base).
    /// </summary>
    public class ManagerFormatDateTime
    {
        public ManagerBaseDateTime Base { get; set; }
        public string Format { get; set; }

        /// <summary>
        /// Format is stored as given; its letters are not checked here.
        /// </summary>
        public ManagerFormatDateTime(ManagerBaseDateTime baseDateTime, string format)
        {
            Base = baseDateTime;
            Format = format;
        }
    }
}
