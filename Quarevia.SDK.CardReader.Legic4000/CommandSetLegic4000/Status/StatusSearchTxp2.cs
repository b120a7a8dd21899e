namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    /// <summary>
    /// Status returned by the Search Txp 2
    /// </summary>
    public enum StatusSearchTxp2 : int
    {
        /// <summary>
        /// Transponders detected and report filled.
        /// The report contains mask about detected transponders and sub report about Uid and historical bytes.
        /// </summary>
        Ok = 0x00,

        /// <summary>
        /// Method error
        /// </summary>
        GeneralError = 0x01,

        /// <summary>
        /// Wrong command length
        /// </summary>
        WrongCommandLength = 0x02,

        /// <summary>
        /// Wrong parameter values
        /// </summary>
        WrongParameterValue = 0x03,

        /// <summary>
        /// iDataBox is not in the correct application state
        /// </summary>
        WrongApplicationState = 0x04
    }
}
