using System;
using Quarevia.SDK.CardReader.Contracts.ReaderState;

namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    /// <summary>
    /// This class represents the state of a MediaReader.
    /// </summary>
    internal class ReaderState : IReaderState
    {
        /// <summary>
        /// Contains the state of the media reader
        /// </summary>
        public StateOfCardReader State { get; set; }

        /// <summary>
        /// Gives the type of the media reader
        /// </summary>
        public StateOfCardReaderType TypeOfState { get; set; }

        /// <summary>
        /// Gives a message about the media reader
        /// </summary>
        public string Message { get; set; }  

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="state">State of the card reader</param>
        /// <param name="typeOfState">Type of the state</param>
        /// <param name="message">Additionnal message</param>
        public ReaderState(StateOfCardReader state, StateOfCardReaderType typeOfState, string message)
        {
            // Values are stored unchecked. When this is built through ReaderStateWrapper,
            // undefined enum values have already been rejected.
            State = state;
            TypeOfState = typeOfState;
            Message = message;
        }
    }
}
