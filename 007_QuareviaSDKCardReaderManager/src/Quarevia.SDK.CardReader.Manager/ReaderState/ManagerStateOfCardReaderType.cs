namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    /// <summary>
    ///     Give the state type.
    /// </summary>
    public enum ManagerStateOfCardReaderType
    {
        /// <summary>
        ///     Reporting reader possible not operates
        /// </summary>
        Deactivate,

        /// <summary>
        ///     Reporting a reader operates
        /// </summary>
        Activate,

        /// <summary>
        ///     Warning : SDK in error
        /// </summary>
        Error,
    }
}
