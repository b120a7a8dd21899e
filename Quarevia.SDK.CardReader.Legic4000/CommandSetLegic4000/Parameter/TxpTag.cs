namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// TXP tag
    /// </summary>
    public enum TxpTag
    {
        /// <summary>
        /// Txp information
        /// </summary>
        TxpInformation = 0,
        
        /// <summary>
        /// UID of transponder
        /// </summary>
        Uid,

        /// <summary>
        /// SAK and ATQA information
        /// </summary>
        SakAndAtqa,

        /// <summary>
        /// ATS information
        /// </summary>
        Ats,

        /// <summary>
        /// Historical bytes from the ATS
        /// </summary>
        AtsHistoricalBytes,

        /// <summary>
        /// Mobilecard serial number
        /// </summary>
        Mcc
    }
}
