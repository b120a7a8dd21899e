namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    #region usings

    using System;

    #endregion

    /// <summary>
    /// Setting for a file
    /// </summary> 
    public class DesfireFileSettings
    {
        /// <summary>
        /// The type of the file
        /// </summary> 
        public DesfireFileType FileType;
        /// <summary>
        /// The communication mode
        /// </summary> 
        public DesfireCommMode CommMode;
        /// <summary>
        /// The rights of access
        /// </summary> 
        public UInt16 AccessRights;
        /// <summary>
        /// The size of the file (only for a standard file type)
        /// </summary> 
        public Int32 FileSize;
    }
}
