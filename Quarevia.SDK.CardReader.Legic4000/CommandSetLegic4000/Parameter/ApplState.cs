    namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different state of the card reader
    /// </summary>
    public enum ApplState
    {
        /// <summary>
        /// NoState is 0, the default value of an ApplState field. Value 8 has no name, so casting 8
        /// gives an unnamed value.
        /// </summary>
        NoState = 0,

        /// <summary>
        /// Reader is idle, radio frequency is switch off
        /// </summary>
        Idle = 1,

        /// <summary>
        /// Radio frequency is switch on
        /// </summary>
        RfOn = 2,

        /// <summary>
        /// Reader is waiting the master token SAM acceptance or refusal
        /// </summary>
        SamWait = 3,

        /// <summary>
        /// Reader is processing for the master token authentication
        /// </summary>
        SamHandling = 4,

        /// <summary>
        /// Reader is in FS layer for reading and write operations
        /// </summary>
        LegicFs = 5,

        /// <summary>
        /// Reader is in FS layer with a selected segment
        /// </summary>
        SegmentSelected = 6,

        /// <summary>
        /// Reader is transparent to NFC Forum Type 1 or Three tokens
        /// </summary>
        Transparent = 7,

        /// <summary>
        /// Reader is tunneling a P2P Initiator for a NFC Forum Type 3 or 4 device
        /// </summary>
        NfcP2P = 9
    }
}
