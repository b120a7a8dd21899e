using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Values jump from 0x05 to 0x07 and from 0x07 to 0x22, so 0x06 is unnamed. 0x22 equals
    /// StatusGeneral.InvalidSyntax, and 0x50 and 0x51 equal its medium errors. Decode a reply with
    /// the enum of the command that produced it.
    /// </summary>
    public enum StatusSelectTxp
    {
        /// <summary>
        ///  Transponder selected
        /// </summary>
        [Description("Transponder selected")]
        Ok = 0x00,
        /// <summary>
        ///  The transponder is not a Legic
        /// </summary>
        [Description("The transponder is not a Legic")]
        TxpNotLegic = 0x01,
        /// <summary>
        ///  The transponder is not found
        /// </summary>
        [Description("The transponder is not found")]
        TxpNotFound = 0x02,
        /// <summary>
        ///  The transponder is not valid (missing Master Token in LEGIC prime)
        /// </summary>
        [Description("The transponder is not valid (missing Master Token in LEGIC prime)")]
        TxpNotValid = 0x03,
        /// <summary>
        ///  Selection mode not supported
        /// </summary>
        [Description("Selection mode not supported")]
        ModeNotSupported = 0x04,
        /// <summary>
        ///  Wrong User key
        /// </summary>
        [Description("Wrong User key")]
        WrongUserKey = 0x05,
        /// <summary>
        ///  Authentication error
        /// </summary>
        [Description("Authentication error")]
        AuthenticationError = 0x07,
        /// <summary>
        ///  Invalid key index
        /// </summary>
        [Description("Invalid key index")]
        InvalidKeyIndex = 0x22,
        /// <summary>
        ///  The transponder has an unknown segment structure
        /// </summary>
        [Description("The transponder has an unknown segment structure")]
        UnknowMediumSType = 0x50,
        /// <summary>
        ///  The medium does not contain a valid master token
        /// </summary>
        [Description("The medium does not contain a valid master token")]
        CorruptMedium = 0x51
    }
}
