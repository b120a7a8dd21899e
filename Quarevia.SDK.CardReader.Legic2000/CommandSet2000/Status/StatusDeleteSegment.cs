using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Shares 0x40, 0x51, 0x52, 0x61 and 0x68 with StatusGeneral. SegmentNotFound is 0x70, the
    /// value StatusGeneral calls SegNotFound. Any byte outside these seven values casts to an
    /// unnamed member.
    /// </summary>
    public enum StatusDeleteSegment
    {
        /// <summary>
        /// Segment dasemble correctly
        /// </summary>
        [Description("Segment dasemble correctly")]
        Ok = 0x00,
        /// <summary>
        /// , The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("Communication failed")]
        CommunicationLost = 0x40,
        /// <summary>
        /// The medium does not contain a valid master token
        /// </summary>
        [Description("The medium does not contain a valid master token")]
        CorruptMedium = 0x51,
        /// <summary>
        /// The segment is corrupted or the master token cannot be found
        /// </summary>
        [Description("The segment is corrupted or the master token cannot be found")]
        CorruptSeg = 0x52,
        /// <summary>
        /// Operation Not permitted. A segment authorization segment is requested
        /// </summary>
        [Description("Operation Not permitted. A segment authorization segment is requested")]
        AuthorizationMissing = 0x61,
        /// <summary>
        /// Wrong medium type
        /// </summary>
        [Description("Wrong medium type")]
        WrongMediumSType = 0x68,
        /// <summary>
        /// The segment (Advant)  can’t be found on the medium
        /// </summary>
        [Description("The segment (Advant)  can’t be found on the medium")]
        SegmentNotFound = 0x70,
    }
}
