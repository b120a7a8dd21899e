using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// AccessDenied is 0x03 here but 0x60 in StatusGeneral, StatusRead and StatusWrite. Converting
    /// between these enums by value therefore changes the meaning.
    /// </summary>
    public enum StatusMifare
    {
        [Description("")]
        Ok = 0x00,
        /// <summary>
        ///  The chosen security key is not supported by the driver (ISO15693 only)
        /// </summary>
        [Description("The chosen security key is not supported by the driver")]
        TxpKeyNotSupported = 0x01,
        /// <summary>
        ///  The mifare command is not valid
        /// </summary>
        [Description("The mifare command is not valid")]
        TxpInvalidMifareCommand = 0x02,
        /// <summary>
        ///  The right access with the security key is not granted
        /// </summary>
        [Description("The right access with the security key is not granted")]
        AccessDenied = 0x03,
        /// <summary>
        ///  The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("The communication was interrupted during the execution of the Command")]
        CommunicationLost = 0x40
    }
}
