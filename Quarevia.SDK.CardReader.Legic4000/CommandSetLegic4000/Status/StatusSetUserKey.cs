namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status
{
    /// <summary>
    /// Status returned by Set User Key command
    /// </summary>
    public enum StatusSetUserKey : int
    {
        /// <summary>
        /// User key set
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
        WrongParameterValue = 3
    }
}
