namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Type of info returned
    /// </summary>
    public enum InfoParameter
    {
        /// <summary>
        /// File system information of the selected transponder
        /// </summary>
        TransponderFileSystem = 0,

        /// <summary>
        /// Segment status and length
        /// </summary>
        SegmentInfo = 1
    }
}
