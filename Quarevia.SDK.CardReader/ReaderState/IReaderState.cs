namespace Quarevia.SDK.CardReader.ReaderState {

    /// <summary>
    ///  Specifies the state of the CardReader.
    /// </summary>
    public enum StateOfCardReader {
        /// <summary>
        /// Values are grouped in bands: 0 and 1 before the reader is open, 101 to 104 while it is
        /// open, and 201 and up for failures. New members belong in the matching band.
        /// </summary>
        NotInit = 0,
        Close = 1,
        Open = 101,
        NoCard = 102,
        /// <summary>
        /// MediaRemoveTimeout in the reader configuration sets how long CardPresent events are
        /// taken into account.
        /// </summary>
        CardPresent = 103,
        CardNotAuthenticate = 104,
        NotResponding = 201,
        CannotOpenPort = 203,
        DriverNotInstalled = 204,
        SecurityReaderAccess = 205,
        FirmwareObsolete = 206,
        DriverObsolete = 207,
        Error = 208
    }

    /// <summary>
    ///  Specifies the type of the state of the card reader.
    /// </summary>
    public enum StateOfCardReaderType {
        Deactivate = 0,
        Activate = 1,
        Error = 2
    }

    /// <summary>
    ///  Represents the state of the card reader.
    /// </summary>
    public interface IReaderState {
        /// <summary>
        ///  Gets or sets the state of the card reader.
        /// </summary>
        StateOfCardReader State { get; set; }

        /// <summary>
        ///  Gets or sets the type of the state of the card reader. Activate, Deactivate or Error.
        /// </summary>
        StateOfCardReaderType TypeOfState { get; set; }

        /// <summary>
        ///  Gets or sets the message associated with the state.
        /// </summary>
        string Message { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
}
