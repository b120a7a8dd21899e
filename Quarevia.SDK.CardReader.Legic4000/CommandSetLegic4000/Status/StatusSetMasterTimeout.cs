namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status

{

    /// <summary>
    /// Status returned by SetMasterDataTimeout
    /// </summary>
    public enum StatusSetMasterTimeout : int
    {
        /// <summary>
        /// master data timeout changed
        /// </summary>
        Ok,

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
        WrongParameterValue = 0x03
    }
}
