/*
 * Pairs a segment status with a segment length, a ushort from 0 to 65535; as an InfoTag it fits
 * the out parameter of GetInfo.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Segment status and length
    /// </summary>
    public class InfoTag1 : InfoTag
    {
        public SegStat SegmentStatus
        {
            get;
            set;
        }

        #region SegmentLength

        public ushort SegmentLength
        {
            get;
            set;
        }
        #endregion
    }
}
