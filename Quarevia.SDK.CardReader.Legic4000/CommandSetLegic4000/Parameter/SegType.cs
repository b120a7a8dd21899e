namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Different type of segment
    /// </summary>
    public enum SegType
    {
        /// <summary>
        /// IgnoreType is 0, the default of InfoTag2.SegmentType. Values jump from 4 to 64, 80 and
        /// 192, so casting any other number gives an unnamed value.
        /// </summary>
        IgnoreType = 0,

        #region GenericMediaStructureSegmentType

        Gam = 1,
        #endregion

        #region SecurityMediaStructureSegmentType

        /// <summary>
        /// System Access Module (Oberthur master token)
        /// </summary>
        Sam = 2,

        /// <summary>
        /// IAM master token
        /// </summary>
        Iam = 3,

        /// <summary>
        /// Extended Access Module master token
        /// </summary>
        Xam = 4,
        #endregion

        #region DataMediaStructureSegmentType
        /// <summary>
        /// Data segment
        /// </summary>
        DataSegment = 64,
        #endregion

        #region SecurityMediaStructureSegmentType
        /// <summary>
        /// LEGIC Access segment
        /// </summary>
        LegicAccessSegment = 80,

        /// <summary>
        /// The segment type is master token plus (MAM)
        /// </summary>
        MasterTokenPlus = 192
        #endregion
    }
}
