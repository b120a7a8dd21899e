namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different type of card reader
    /// </summary>
    public enum ReaderType
    {
        /// <summary>
        /// Sm4200 is 0, the default value of a ReaderType.
        /// </summary>
        Sm4200 = 0,

        Sm4500 = 1
    }
}
