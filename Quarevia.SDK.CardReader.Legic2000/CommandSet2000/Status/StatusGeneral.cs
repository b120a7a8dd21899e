using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Codes shared across commands. 0x20 to 0x24 reject the command, 0x30 and 0x31 mean busy, and
    /// 0x40 to 0x71 concern the transponder or its segments. 0xE0 concerns interface security, and
    /// 0xF0 to 0xF2 are system replies. Per-command enums reuse many of these numbers with the same
    /// names.
    /// </summary>
    public enum StatusGeneral
    {
        [Description("")]
        Ok = 0x00,
        /// <summary>
        ///  Command string received is invalid
        /// </summary>
        [Description("Command string received is invalid")]
        InvalidCommand = 0x20,
        /// <summary>
        ///  Command received has not the correct length
        /// </summary>
        [Description("Command string has not the correct length")]
        InvalidCommandLength = 0x21,
        /// <summary>
        ///  Error in the syntax of the command
        /// </summary>
        [Description("Error in the syntax of the command")]
        InvalidSyntax = 0x22,
        /// <summary>
        ///  The command doesn’t match with the actual context of the system
        /// </summary>
        [Description("Command doesnt match the actual context of the system")]
        WrongCommand = 0x23,
        /// <summary>
        /// The Description says Internal Error, not the member name, so text built from Description
        /// won't mention the mux.
        /// </summary>
        [Description("Internal Error")]
        MuxDisabled = 0x24,
        /// <summary>
        ///  The reader is waiting for a transponder
        /// </summary>
        [Description("Reader is waiting for a transponder")]
        BusyWaitingTxp = 0x30,
        /// <summary>
        ///  Reader is currently initializing or updating driver
        /// </summary>
        [Description("Reader is currently reinitializing or updating driver")]
        BusyLaunching = 0x31,
        /// <summary>
        ///  , The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("Communication failed")]
        CommunicationLost = 0x40,
        /// <summary>
        ///  The transponder has an unknown segment structure 
        /// </summary>
        [Description("Unknown medium type")]
        UnknowMediumSType = 0x50,
        /// <summary>
        ///  , Corrupted transponder 
        /// </summary>
        [Description("Corrupted transponder")]
        CorruptMedium = 0x51,
        /// <summary>
        ///  The speciifed segment is corrupted
        /// </summary>
        [Description("The speciifed segment is corrupted")]
        CorruptSeg = 0x52,
        /// <summary>
        ///  A TCP commande was received but the request to write TCP is not sent previously by the system management
        /// </summary>
        [Description("A TCP commande was received but the request to write TCP is not sent previously by the system management")]
        AccessDenied = 0x60,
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
        ///  Not found segment type
        /// </summary>
        [Description("Not found segment type")]
        SegNotFound = 0x70,
        /// <summary>
        ///  Collision found
        /// </summary>
        [Description("Space not available")]
        SegSpaceNotAvailable = 0x71,
        /// <summary>
        ///  Means that a user key was defined with the interface security mode = enabled
        /// </summary>
        [Description("Interface security error")]
        InterfaceSecurityError = 0xE0,
        /// <summary>
        ///  The driver sends the answer after the reset. This answer is not requested from an application
        /// </summary>
        [Description("Reset")]
        SysAnswerFromReset = 0xF0,
        /// <summary>
        ///  Reception Error
        /// </summary>
        [Description("Reception error")]
        SysReceiveError = 0xF1,
        /// <summary>
        ///  The driver locks itself after a failure during the transponder selection While the driver is locked, only the Reset
        /// </summary>
        [Description("Failure during transponder selection")]
        SysLocked = 0xF2
    }

}
