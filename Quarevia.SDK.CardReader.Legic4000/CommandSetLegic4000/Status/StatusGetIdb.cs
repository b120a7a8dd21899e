namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    /// <summary>
    /// Status returned by Get Idb
    /// </summary>
    public enum StatusGetIdb : int
    {
        /// <summary>
        /// Information read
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
        /// Parameter out of range
        /// </summary>
        ParameterOutOfRange = 128
    }
}
