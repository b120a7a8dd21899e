/*
 * Mode argument for ICommandSet2000.SelectTxp, numbered 0 through 4 in declaration order.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public enum SelectTxpMode
    {
        Legic = 0x00,
        Chuid = 0x01,
        Transparent = 0x02,
        MifareClassic = 0x03,
        MifareUltraLight = 0x04
    }
}
