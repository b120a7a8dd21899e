namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Type of key
    /// </summary>
    public enum KeyType
    {
        /// <summary>
        /// Mute keys
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Use for DES key
        /// </summary>
        Des = 1,

        /// <summary>
        /// Use for TripleDes with 16 Bytes key
        /// </summary>
        TripleDes = 2,

        /// <summary>
        /// Used for TripleDes with 24 Bytes key
        /// </summary>
        TripleKeyTripleDes = 3,

        /// <summary>
        /// Used for AES128
        /// </summary>
        Aes128 = 4,

        /// <summary>
        /// Used for AES256
        /// </summary>
        Aes256 = 5,

        /// <summary>
        /// Used for MIFARE AuthA or AuthB
        /// </summary>
        Mifare = 6
    }
}
