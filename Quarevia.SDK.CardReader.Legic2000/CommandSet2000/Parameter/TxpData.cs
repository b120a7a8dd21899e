/*
 * Identifies a transponder by RF standard and UID for ICommandSet2000.SelectTxp.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public class TxpData
    {
        public TxpRfidStd Type { get; set; }

        public byte[] Uid { get; set; }
    }
}
