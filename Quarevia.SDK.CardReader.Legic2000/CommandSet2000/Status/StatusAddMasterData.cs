using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Values up to 0x05 belong to this command only. 0x40, 0x50 and 0x68 reuse the numbers
    /// StatusGeneral gives the same names. Any byte outside the listed values casts to an unnamed
    /// member.
    /// </summary>
    public enum StatusAddMasterData
    {
        /// <summary>
        ///  , Master data written successfully
        /// </summary>
        [Description("Master data written successfully")]
        Ok = 0x00,
        /// <summary>
        ///  , Data Segment exists yet on the medium
        /// </summary>
        [Description("Data Segment exists yet on the medium")]
        Full = 0x01,
        /// <summary>
        ///  , Master data was already written on the Medium
        /// </summary>
        [Description("Master data was already written on the Medium")]
        AlreadySave = 0x02,
        /// <summary>
        ///  , Medium do not own enough credits
        /// </summary>
        [Description("Medium do not own enough credits")]
        NotEnoughCredits = 0x03,
        /// <summary>
        ///  , Master data was not written on the Medium because of an error in the Master data structure
        /// </summary>
        [Description("Unable to add master data")]
        UnableToAddMasterData = 0x04,
        /// <summary>
        ///  , Written to TCP failed
        /// </summary>
        [Description("Written to TCP failed")]
        WriteToTcpFailed = 0x05,
        /// <summary>
        ///  , The communication was interrupted during the execution of the Command
        /// </summary>
        [Description("Communication failed")]
        CommunicationLost = 0x40,
        /// <summary>
        ///  , The transponder has an unknown segment structure 
        /// </summary>
        [Description("Unknown medium type")]
        UnknowMediumSType = 0x50,
        /// <summary>
        ///  , Wrong medium (segment) type (RFU)
        /// </summary>
        [Description("Wrong medium type")]
        WrongMediumSType = 0x68,
    }
}
