namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Type of key MIFARE Classic
    /// </summary>
    public enum MifareClassicKeyType
    {
        /// <summary>
        /// KeyA of the block
        /// </summary>
        KeyA = 0,

        /// <summary>
        /// KeyB of the block
        /// </summary>
        KeyB = 1
    }
}
