namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    /// <summary>
    /// Status returned by Select Txp
    /// </summary>
    public enum StatusSelectTxp
    {
        /// <summary>
        /// Selected successor Txp are found
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Method error
        /// </summary>
        GeneralError = 1,

        /// <summary>
        /// Report length not equal to zero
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
        /// Security Access Module of the user are messing
        /// </summary>
        UserSpecificSam = 128,

        /// <summary>
        /// Valid Sam 63 (please update by contacting Legic technical centers)
        /// </summary>
        ValidSam63 = 129,

        /// <summary>
        /// Valid Sam 64 (update not required)
        /// </summary>
        ValidSam64 = 130,

        /// <summary>
        /// Valid Sam (already updated)
        /// </summary>
        ValidSamAlreadyUpdated = 131,

        /// <summary>
        /// Sam error, try to reset the reader (SM4200 only)
        /// </summary>
        SamError = 132,

        /// <summary>
        /// Master token detected but not supported
        /// </summary>
        MasterTokenNotSupported = 133
    }
}
