/*
 * Lists five block cipher modes, numbered starting at 1 rather than 0.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes
{
    internal enum CipherMode
    {
        CBC = 1,
        ECB = 2,
        OFB = 3,
        CFB = 4,
        CTS = 5
    }
}
