using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// AddSegment command status
    /// </summary>
    public enum StatusAddSegment
    {
        /// <summary>
        ///  Segment added successfully
        /// </summary>
        [Description("Segment added successfully")]
        Ok = 0x00,
        /// <summary>
        ///  Segment is too large
        /// </summary>
        [Description("Segment is too large")]
        TooLarge = 0x01,
        /// <summary>
        ///  Invalid parameter
        /// </summary>
        [Description("Invalid parameter")]
        InvalidParameter = 0x02,
        /// <summary>
        ///  Wrong User key (Advant only): the key must be special to the writer SO 1
        /// </summary>
        [Description("Wrong User key")]
        InvalidUserKey = 0x03,
        /// <summary>
        ///  , The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("Communication failed")]
        CommunicationLost = 0x40,
        /// <summary>
        ///  The medium does not contain a valid master token
        /// </summary>
        [Description("The medium does not contain a valid master token")]
        CorruptMedium = 0x51,
        /// <summary>
        ///  The segment is corrupted or the master token cannot be found
        /// </summary>
        [Description("The segment is corrupted or the master token cannot be found")]
        CorruptSeg = 0x52,
        /// <summary>
        ///  , Operation Not permitted . A segment authorization segment is requested
        /// </summary>
        [Description("Operation Not permitted. A segment authorization segment is requested")]
        AuthorizationMissing = 0x61,
        /// <summary>
        ///  Wrong medium (segment) type
        /// </summary>
        [Description("Wrong medium type")]
        WrongMediumSType = 0x68,
        /// <summary>
        ///  Collision found
        /// </summary>
        [Description("Space not available")]
        SpaceNotAvailable = 0x71,
        /// <summary>
        ///  Authorization ambiguity
        /// </summary>
        [Description("Authorization ambiguity")]
        AuthorizationAmbiguity = 0x74,
    }
}
