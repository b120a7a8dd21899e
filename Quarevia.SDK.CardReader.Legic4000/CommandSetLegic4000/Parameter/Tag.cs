namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Tag number
    /// </summary>
    public enum Tag
    {
        /// <summary>
        /// Versions
        /// </summary>
        Versions = 0x00,

        /// <summary>
        /// ActivationByte
        /// </summary>
        ActivationByte = 0x1F
    }
}
