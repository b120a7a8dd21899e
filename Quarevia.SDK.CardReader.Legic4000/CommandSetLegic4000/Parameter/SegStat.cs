namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different segment status
    /// </summary>
    public enum SegStat
    {
        /// <summary>
        /// Empty is 0, so InfoTag1.SegmentStatus reads Empty until set.
        /// </summary>
        Empty = 0,
        Deleted = 1,
        Unknow = 2,
        ReadProtected = 3
    }
}
