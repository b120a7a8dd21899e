namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    /// <summary>
    ///     Gives the reader state.
    /// </summary>
    public enum ManagerStateOfCardReader
    {
        /// <summary>
        ///     Reader not init.
        /// </summary>
        NotInit,

        /// <summary>
        ///     Driver not installed or serial/usb don't exist
        /// </summary>
        DriverNotInstalled,

        /// <summary>
        ///     Serial port busy or not exist
        /// </summary>
        CannotOpenPort,

        /// <summary>
        ///     [TCP] : Not responding
        /// </summary>
        NotResponding,

        /// <summary>
        ///     [TCP] : Anti-Pass-Back
        /// </summary>
        SecurityReaderAccess,

        /// <summary>
        ///     Reader open
        /// </summary>
        Open,

        /// <summary>
        ///     Reader close (Activation/deactivation)
        /// </summary>
        Close,

        /// <summary>
        ///     No card detected
        /// </summary>
        NoCard,

        /// <summary>
        ///     Card Inserted.
        /// </summary>
        CardPresent,

        /// <summary>
        ///     Card authentication failed
        /// </summary>
        CardNotAuthenticate,

        /// <summary>
        ///     Firmware obsolete
        /// </summary>
        FirmwareObsolete,

        /// <summary>
        ///     [USB] : Driver obsolete
        /// </summary>
        DriverObsolete,

        /// <summary>
        ///     Error.read message
        /// </summary>
        Error,
    }
}
