namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    /// <summary>
    /// Status returned by Write
    /// </summary>
    public enum StatusWrite : int
    {
        /// <summary>
        /// Data written
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Method error
        /// </summary>
        GeneralError = 1,

        /// <summary>
        /// Wrong command length
        /// </summary>
        WrongCommandLength = 2,

        /// <summary>
        /// Wrong parameter values
        /// </summary>
        WrongParameterValue = 3,

        /// <summary>
        /// iDataBox is not in the correct application state
        /// </summary>
        WrongApplicationState = 4,

        /// <summary>
        /// No response from the selected transponder
        /// </summary>
        NoTxpResponse = 5,

        /// <summary>
        /// Authorization is missing
        /// </summary>
        AuthorizationMissing = 6
    }
}
