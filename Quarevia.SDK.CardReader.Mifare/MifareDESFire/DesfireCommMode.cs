namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    /// <summary>
    /// Communication mode of a Desfire file
    /// </summary>
    public enum DesfireCommMode : byte
    {
        /// <summary>
        /// No member has 0x02; casting another byte yields an unnamed value.
        /// </summary>
        Plain = 0x00,
        Mac = 0x01,
        Enciphered = 0x03
    }
}
