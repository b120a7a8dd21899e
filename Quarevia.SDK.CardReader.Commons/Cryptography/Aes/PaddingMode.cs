/*
 * Lists four block cipher padding modes, numbered starting at 1.
 */
namespace Quarevia.SDK.CardReader.Commons.Cryptography.Aes
{
    internal enum PaddingMode
    {
        None = 1,
        PKCS7 = 2,
        Zeros = 3,
        ANSIX923 = 4,
    }
}
