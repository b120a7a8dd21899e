using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Values 0x01 to 0x04 describe reader states and don't match any StatusGeneral code. 0xF0 to
    /// 0xF2 match the StatusGeneral system codes of the same names.
    /// </summary>
    public enum StatusGetStatus
    {
        /// <summary>
        /// without errors
        /// </summary>
        [Description("OK")]
        Ok = 0x00,
        /// <summary>
        /// waiting for a transponder
        /// </summary>
        [Description("WaitForTxp")]
        WaitForTxp = 0x01,
        /// <summary>
        /// The driver is loading a new version.
        /// </summary>
        [Description("Launch Update")]
        LaunchUpdate = 0x02,
        /// <summary>
        /// Communication is Blocked
        /// </summary>
        [Description("Communication Blocked")]
        CommunicationBlocked = 0x03,
        /// <summary>
        /// Communication is Blocked and wait for Transponder
        /// </summary>
        [Description("Communication Blocked and wait for Transponder")]
        CommunicationBlockedWaitTxp = 0x04,
        /// <summary>
        /// The driver sends the answer after the reset. This answer is not requested from an application.
        /// </summary>
        [Description("Driver sends answer after reset")]
        SysAnswerFromReset = 0xF0,
        /// <summary>
        /// Reception Error
        /// </summary>
        [Description("Error received")]
        SysReceiveError = 0xF1,
        /// <summary>
        /// The driver locks itself after failure during Tx selection.
        /// </summary>
        [Description("Driver lock")]
        SysLocked = 0xF2
    }
}
