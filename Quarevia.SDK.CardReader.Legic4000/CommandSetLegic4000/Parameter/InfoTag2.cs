using Quarevia.SDK.CardReader.Commons.Structure;

namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Contains general information about the segment
    /// </summary>
    public class InfoTag2 : InfoTag
    {
        /// <summary>
        /// Segment type
        /// </summary>
        public SegType SegmentType
        {
            // Property names match the strings in MediaInformationStructureSettingsLegic, except
            // SegmentType, whose string there is "Type".
            get;
            set;
        }

        /// <summary>
        /// Organization level parameter for set level command
        /// </summary>
        public byte OrganizationLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Stamp
        /// </summary>
        public byte[] Stamp
        {
            // Stamp has no initializer, so it stays null until assigned.
            get;
            set;
        }

        /// <summary>
        /// Function level of stamp
        /// </summary>
        public byte FunctionLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Organization level is enable
        /// </summary>
        public bool OrganizationLevelEnable
        {
            get;
            set;
        }

        /// <summary>
        /// Write and read condition
        /// </summary>
        public byte WriteReadConditional
        {
            get;
            set;
        }

        /// <summary>
        /// Write and read protection
        /// </summary>
        public ushort WriteReadProtection
        {
            get;
            set;
        }

        /// <summary>
        /// Read is disable
        /// </summary>
        public bool ReadDisable
        {
            get;
            set;
        }

        /// <summary>
        /// Data length
        /// </summary>
        public ushort DataLength
        {
            get;
            set;
        }


        #region SegmentLength

        /// <summary>
        /// SegmentLength and DataLength are separate values, each limited to 0 to 65535.
        /// </summary>
        public ushort SegmentLength
        {
            get;
            set;
        }
        #endregion
    }
}
