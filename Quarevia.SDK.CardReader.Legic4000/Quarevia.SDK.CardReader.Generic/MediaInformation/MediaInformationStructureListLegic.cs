/*
 * Holds one constant, the name string used for a segment number entry.
 */
using Quarevia.SDK.CardReader.Contracts.MediaInformation;

namespace Quarevia.SDK.CardReader.Generic.MediaInformation
{
    public class MediaInformationStructureListLegic
    {
        #region SegmentNumberName
        public const string SegmentNumberName = "Segment";
        #endregion
    }
}
