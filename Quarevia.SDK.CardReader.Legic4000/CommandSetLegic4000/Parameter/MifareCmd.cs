namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// MIFARE mode command
    /// </summary>
    public enum MifareCmd
    {
        /// <summary>
        /// Read Command
        /// </summary>
        Read = 0,

        /// <summary>
        /// Write Command
        /// </summary>
        Write = 1

    }
}
