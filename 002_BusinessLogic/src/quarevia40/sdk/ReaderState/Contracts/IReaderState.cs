namespace Quarevia.SDK.CardReader.ReaderState
{
    /// <summary>
    /// Interface of ReaderState class
    /// </summary>
    public interface IReaderState
    {
        /// <summary>
        /// Gets the State of the card reader
        /// </summary>
        StateOfCardReader State { get; }

        /// <summary>
        /// Gets the type of the state of the card reader
        /// </summary>
        StateOfCardReaderType TypeOfState { get; }


        /// <summary>
        /// Gets the ReaderState message
        /// </summary>
        string Message { get; }
    }
}
