/*
 * Adds TagId, Sak and Ats, so an instance can be passed anywhere a TxpData is expected.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public class TxpExtData : TxpData
    {
        public TxpStructure TagId { get; set; }
        public byte Sak { get; set; }
        public uint Ats { get; set; }
    }
}
