namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different type of transponder
    /// </summary>
    public enum TxpType
    {
        /// <summary>
        /// NoType is 0, the default. Numbers have gaps: 5, 14 and 242 are unnamed, and the
        /// transparent types start at 240, so casting an arbitrary byte can give an unnamed value.
        /// </summary>
        NoType = 0,

        #region PrimeTxpType

        LegicPrimeMim256 = 1,
        LegicPrimeMim1024 = 2,
        #endregion

        #region AdvantTxpType

        LegicAdvantAtc128Mv210 = 3,
        LegicAdvantAtc256Mv210 = 4,
        LegicAdvantAtc512Mp210 = 6,
        LegicAdvantAtc1024Mv110 = 7,
        LegicAdvantAtc2048Mp110 = 8,
        LegicAdvantAtc4096Mp310 = 9,
        LegicAdvantAtc4096Mp311 = 10,
        LegicAdvantAfs4096Jp10Jp11 = 11,

        /// <summary>
        /// Prime + advant, chip can be on both layer
        /// </summary>
        LegicPrimeMim22 = 12,

        LegicCtc4096Mp410 = 13,
        LegicAdvantAtc256Mv410 = 15,
        #endregion

        #region OtherTxpType

        Transparent = 240,
        TransparentLayer4Subset = 241,
        TransparentNfcForumType3 = 243,
        TransparentNfcForumType4 = 244,

        /// <summary>
        /// Initiator of a P2P communication
        /// </summary>
        NfcP2Ptarget = 245
        #endregion
    }
}
