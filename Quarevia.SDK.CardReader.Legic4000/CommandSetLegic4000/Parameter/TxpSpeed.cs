/*
 * Transmission speed argument for SelectTxp; values run from 0 to 2.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different speed
    /// </summary>
    public enum TxpSpeed
    {
        S106 = 0,
        S212 = 1,
        S424 = 2
    }
}
