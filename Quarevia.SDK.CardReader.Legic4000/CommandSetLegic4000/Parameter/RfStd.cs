/*
 * Radio standard argument for SearchTxp2 and SelectTxp; values are set explicitly from 0 to 5.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different radio standard
    /// </summary>
    public enum RfStd
    {
        LegicRfStandard = 0,
        Iso15693 = 1,
        Iso14443A = 2,
        Iso14443B = 3,
        InsideSecure = 4,
        SonyFeliCaSubset = 5
    }
}
