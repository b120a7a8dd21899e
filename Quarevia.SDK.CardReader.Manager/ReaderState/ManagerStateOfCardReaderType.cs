namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    /// <summary>
    /// cardReaderType
    /// </summary>
    public enum ManagerStateOfCardReaderType
    {
        /// <summary>
        /// State when the reader is already existed among the card reader instance but currently
        /// not connected to the computer
        /// </summary>
        Deactivate = 0,

        /// <summary>
        /// State when the reader is not among the card reader instance
        /// </summary>
        Activate = 1,

        /// <summary>
        /// If the card reader type is in Error Mode
        /// </summary>
        Error = 2
    }
}
