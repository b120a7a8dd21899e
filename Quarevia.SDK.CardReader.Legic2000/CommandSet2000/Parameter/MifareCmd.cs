/*
 * Chooses whether ICommandSet2000.Mifare reads or writes, with the values 0 and 1.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public enum MifareCmd
    {
        Read = 0x00,
        Write = 0x01
    }
}
