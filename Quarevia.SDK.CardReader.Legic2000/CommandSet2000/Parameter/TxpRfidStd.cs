/*
 * RF standard returned by GetUid and stored in TxpData. The values are not sequential.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public enum TxpRfidStd
    {
        Iso14443 = 0x30,
        Inside = 0x21,
        Iso15693 = 0x20,
        LegicPrime = 0x10
    }
}
