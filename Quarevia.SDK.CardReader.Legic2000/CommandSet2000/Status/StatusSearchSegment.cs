using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Both Ok and OkReadDisabled mean the segment exists. A check for Ok alone misses segments
    /// found with reading disabled. SegNotFound uses 0x70, as in StatusGeneral.
    /// </summary>
    public enum StatusSearchSegment
    {
        /// <summary>
        /// The segment has been found on the medium (read enabled)
        /// </summary>
        [Description("The segment has been found on the medium (read enabled)")]
        Ok = 0x00,
        /// <summary>
        /// The segment has been found on the medium (read disabled)
        /// </summary>
        [Description("The segment has been found on the medium (read disabled)")]
        OkReadDisabled = 0x01,
        /// <summary>
        /// The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("The communication was interrupted during the execution of the Command")]
        CommunicationLost = 0x40,
        /// <summary>
        /// The transponder has an unknown segment structure
        /// </summary>
        [Description("The transponder has an unknown segment structure")]
        UnknowMediumSType = 0x50,
        /// <summary>
        /// The medium does not contain a valid master token
        /// </summary>
        [Description("The medium does not contain a valid master token")]
        CorruptMedium = 0x51,
        /// <summary>
        /// The specified segment is corrupted
        /// </summary>
        [Description("The specified segment is corrupted")]
        CorruptSeg = 0x52,
        /// <summary>
        /// Segment not found
        /// </summary>
        [Description("Segment not found")]
        SegNotFound = 0x70
    }

}
