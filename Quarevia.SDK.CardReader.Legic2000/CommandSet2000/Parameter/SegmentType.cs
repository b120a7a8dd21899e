using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter
{
    /// <summary>
    /// Segment Type
    /// </summary>
    public enum SegmentType
    {
        /// <summary>
        /// Deleted segment
        /// </summary>
        Deleted = 0x00,
        /// <summary>
        /// Legic 2.40 GAM segment
        /// </summary>
        [Description("Legic 2.40")]
        Gam = 0x01,
        /// <summary>
        /// Legic 3.1 SAM
        /// </summary>
        [Description("Legic 3.1")]
        Sam = 0x02,     
        /// <summary>
        /// Legic 3.2 SAM
        /// </summary>
        [Description("Legic 3.2")]
        Iam = 0x03,
        /// <summary>
        /// XAM Level 1 (Legic Advant 3)
        /// </summary>
        [Description("XAM Level 1")]
        Xam1 = 0x04,
        /// <summary>
        /// Data Segment
        /// </summary>
        DataSegment = 64,
        /// <summary>
        /// Legic 3.4 access segment
        /// </summary>
        [Description("Legic 3.4")]
        LegicAccessSegment = 80,
        /// <summary>
        /// Legic 3.5 biometric
        /// </summary>
        [Description("Legic 3.5")]
        LegicBiometricSegment = 112,
        /// <summary>
        /// AM Plus Segment
        /// </summary>
        [Description("AM Plus")]
        AmPlusSegment = 192,
        /// <summary>
        /// Unknow type
        /// </summary>
        [Description("Unknow (255)")]
        Unknow = 255
    }
}
