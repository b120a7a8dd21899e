namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Information about the transponder
    /// </summary>
    public class InfoTag3 : InfoTag
    {
        /// <summary>
        /// TxpFamily and TxpDataLength are ushorts (0 to 65535), while the creation year and week
        /// are single bytes (0 to 255).
        /// </summary>
        public ushort TxpFamily
        {
            get;
            set;
        }

        /// <summary>
        /// File system version
        /// </summary>
        public byte FileSystemVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Year file creation
        /// </summary>
        public byte YearCreationFileSystem
        {
            get;
            set;
        }

        /// <summary>
        /// Week of the year when file is created
        /// </summary>
        public byte WeekCreationFileSystem
        {
            get;
            set;
        }

        #region TxpDataLength

        public ushort TxpDataLength
        {
            get;
            set;
        }
        #endregion
    }
}
