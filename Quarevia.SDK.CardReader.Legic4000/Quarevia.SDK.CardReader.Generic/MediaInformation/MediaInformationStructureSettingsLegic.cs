/*
 * Collects the name strings for Legic segment settings, one constant per item of segment
 * information. Nine of the eleven values equal InfoTag2 property names exactly, so each of those
 * names lines up with its property. SegmentNumberName repeats the constant of the same name and
 * value in MediaInformationStructureListLegic.
 */
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter;

namespace Quarevia.SDK.CardReader.Generic.MediaInformation
{
    public class MediaInformationStructureSettingsLegic
    {
        #region SegmentNumberName
        public const string SegmentNumberName = "Segment";
        #endregion

        #region SegmentLengthName
        public const string SegmentLengthName = "SegmentLength";
        #endregion

        #region TypeName
        /// <summary>
        /// Shorter than its InfoTag2 counterpart, which is named SegmentType, so this name does not
        /// match that property directly.
        /// </summary>
        public const string TypeName = "Type";
        #endregion

        #region OleName
        public const string OleName = "OrganizationLevelEnable";
        #endregion

        #region FlName
        public const string FlName = "FunctionLevel";
        #endregion

        #region DataLengthName
        public const string DataLengthName = "DataLength";
        #endregion

        #region WrpName
        public const string WrpName = "WriteReadProtection";
        #endregion

        #region WrcName
        public const string WrcName = "WriteReadConditional";
        #endregion

        #region OlName
        public const string OlName = "OrganizationLevel";
        #endregion

        #region RdName
        public const string RdName = "ReadDisable";
        #endregion

        #region StampName
        /// <summary>
        /// Names the byte-array stamp that InfoTag2 carries and that SearchSegment and
        /// RemoveSegment accept.
        /// </summary>
        public const string StampName = "Stamp";
        #endregion
    }
}
