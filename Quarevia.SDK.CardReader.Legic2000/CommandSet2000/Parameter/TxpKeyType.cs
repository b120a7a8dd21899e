/*
 * Key algorithm argument for ICommandSet2000.SetParameterUserKey. The numbering skips 1 and 2.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    public enum TxpKeyType
    {
        None = 0x00,
        TripleDes = 0x03,
        Aes128 = 0x04,
        Aes256 = 0x05,
        MifareCrypto1 = 0x06
    }
}
