namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    /// <summary>
    /// Status returned by Search Segment
    /// </summary>
    public enum StatusSearchSegment : int
    {
        /// <summary>
        /// Segment is found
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
        NoTxpResponse = 5
    }
}
