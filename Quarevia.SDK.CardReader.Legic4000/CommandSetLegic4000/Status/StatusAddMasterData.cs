namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    
    /// <summary>
    /// Status returned by Add master data
    /// </summary>
    public enum StatusAddMasterData : int
    {
        /// <summary>
        /// master data added
        /// </summary>
        Ok = 0x00,

        /// <summary>
        /// Method error
        /// </summary>
        GeneralError = 0x01,

        /// <summary>
        /// Report length not equal to zero
        /// </summary>
        WrongCommandLength = 0x02,

        /// <summary>
        /// Wrong parameter values
        /// </summary>
        WrongParameterValue = 0x03,

        /// <summary>
        /// iDataBox is not in the correct application state
        /// </summary>
        WrongApplicationState = 0x04,

        /// <summary>
        /// No response from the selected transponder
        /// </summary>
        NoTxpResponse = 0x05
    }
}
