namespace Quarevia.SDK.CardReader.Commons.Cryptography.Key
{
    /// <summary>
    /// Currently only these types are supported by the SDK.
    /// </summary>
    public enum MechanismType
    {
        /// <summary>
        /// Values are zero-based, so default(MechanismType) is DES_ECB.
        /// </summary>
        DES_ECB = 0,
        AES_ECB = 1,
        AES_CMAC = 2,
    }
}
