using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// InvalidAddress is 0x01 here but 0x02 in StatusRead. The codes from 0x40 up match StatusRead
    /// and StatusGeneral.
    /// </summary>
    public enum StatusWrite
    {
        [Description("")]
        Ok = 0x00,
        /// <summary>
        ///  Invalid address
        /// </summary>
        [Description("Invalid address")]
        InvalidAddress = 0x01,
        /// <summary>
        /// The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("The communication was interrupted during the execution of the Command")]
        CommunicationLost = 0x40,
        /// <summary>
        ///  The transponder has an unknown segment structure 
        /// </summary>
        [Description("The transponder has an unknown segment structure")]
        UnknowMediumSType = 0x50,
        /// <summary>
        ///  The right access with the security key is not granted
        /// </summary>
        [Description("The right access with the security key is not granted")]
        AccessDenied = 0x60,
        /// <summary>
        ///  The segment structure of the transponder is different from the expected one
        /// </summary>
        [Description("The segment structure of the transponder is different from the expected one")]
        WrongMediumSType = 0x68
    }
}
