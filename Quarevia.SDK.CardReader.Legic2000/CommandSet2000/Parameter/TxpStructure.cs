/*
 * Type of TxpExtData.TagId, with two values, 1 and 2.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public enum TxpStructure
    {
        NoTag = 0x01,
        Sah = 0x02
    }
}
