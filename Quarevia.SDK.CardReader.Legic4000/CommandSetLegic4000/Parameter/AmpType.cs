namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Available type of Manager Access Helper
    /// </summary>
    public enum AmpType
    {
        /// <summary>
        /// No master token plus in segment
        /// </summary>
        NoMasterTokenPlus = 0,

        /// <summary>
        /// Master token SAM is present in Legic primary or advance segment
        /// </summary>
        MasterTokenSamPlus = 2,

        /// <summary>
        /// Master token IAM is present in Legic primary or advance segment
        /// </summary>
        MasterTokenIamPlus = 3
    }
}
