namespace Quarevia.SDK.CardReader.Contracts.ReaderState
{
    /// <summary>
    ///     Represent the state of the card reader device.
    /// </summary>
    public interface IReaderState
    {
        /// <summary>
        ///     State of the the device
        /// </summary>
        StateOfCardReader State { get; set; }
        /// <summary>
        ///     Type of the state of the the device
        /// </summary>
        StateOfCardReaderType TypeOfState { get; set; }
        /// <summary>
        ///     Message about the the device
        /// </summary>
        /// <remarks>Message are intended to be read by an operator</remarks>
        string Message { get; set; }
    }

    /// <summary>
    ///     List of possible states for a card reader device.
    /// </summary>
    public enum StateOfCardReader
    {
        /// <summary>
        /// Values are grouped by hundreds: 0–1 before use, 101–104 while open, and 201–299 for
        /// failures.
        /// </summary>
        NotInit = 0,
		Close = 1,
		Open = 101,
        NoCard = 102,
        CardPresent = 103,
        CardNotAuthenticate = 104,
        NotResponding = 201,
        CannotOpenPort = 203,
        DriverNotInstalled = 204,
        SecurityReaderAccess = 205,
        FirmwareObsolete = 206,
        DriverObsolete = 207,
        Error = 299
    }

    /// <summary>
    ///     List of possible state types for a card reader device.
    /// </summary>
    public enum StateOfCardReaderType
    {
        /// <summary>
        /// Activate and Error take 1 and 2 implicitly, so inserting a member before them shifts
        /// their values.
        /// </summary>
        Deactivate = 0,
        Activate,
        Error
    }
}
