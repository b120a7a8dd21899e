namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Specify the mode for the transponder successor
    /// </summary>
    public enum SelectTxpMode
    {
        /// <summary>
        /// Successor transponder is a LXX transponder active in Legic RF standard
        /// </summary>
        LegicFs = 0,

        /// <summary>
        /// Successor transponder is transparent
        /// </summary>
        Transparent = 1,

        /// <summary>
        /// Successor transponder is a NFC Forum Type 3 or Type 4 tag
        /// </summary>
        TransparentNfc = 2,

        /// <summary>
        /// Successor transponder is an ISO 14443-4 or ISO 7816-4 transponder
        /// </summary>
        ForceTransparentLayer4 = 4,

        /// <summary>
        /// Successor transponder is an ISO 14443-3 transponder seen as ISO 7816-4
        /// </summary>
        ForceTransparentLayer3 = 5,

        /// <summary>
        /// Tunnel P2P Initiator to Txp
        /// </summary>
        NfcP2P = 6
    }
}
