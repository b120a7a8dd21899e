namespace Quarevia.SDK.CardReader.ReaderState
{
    /// <summary>
    /// This class represents a reader state
    /// Impelments the IReaderState interface
    /// </summary>
    public class ReaderState : IReaderState
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ReaderState class
        /// </summary>
        /// <param name="state">The state of the card reader</param>
        /// <param name="typeOfState">The type of state</param>
        /// <param name="message">The status message</param>
        public ReaderState(StateOfCardReader state, StateOfCardReaderType typeOfState, string message)
        {
            // Values are stored without validation; a null message is accepted.
            State = state;
            TypeOfState = typeOfState;
            Message = message;
        }
        #endregion Constructors

        #region IReaderState Members

        /// <summary>
        /// Gets or sets the current state of the card reader
        /// </summary>
        public StateOfCardReader State { get; set; }

        /// <summary>
        /// Gets the type of state of the card reader
        /// </summary>
        public StateOfCardReaderType TypeOfState { get; set; }

        /// <summary>
        /// Gets or sets the status message
        /// </summary>
        public string Message { get; set; }

        #endregion IReaderState Members

        #region PublicMethods

        /// <summary>
        /// Returns a string that represents the ReaderState
        /// </summary>
        /// <returns>The string that represents the ReaderState</returns>
        public override string ToString()
        {
            // Only the message is printed. State and TypeOfState do not appear, so two states with
            // the same message print alike. A null message gives "Reader state: ".
            return ("Reader state: " + Message);
        }

        #endregion PublicMethods
    }
}
