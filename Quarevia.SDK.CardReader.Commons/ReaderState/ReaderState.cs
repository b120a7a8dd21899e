/*
 * Holds a card reader's state, the kind of that state, and a message describing it.
 */
using Quarevia.SDK.CardReader.Contracts.ReaderState;

namespace Quarevia.SDK.CardReader.Commons.ReaderState
{
    public class ReaderState : IReaderState
    {
        public StateOfCardReader State { get; set; }

        public StateOfCardReaderType TypeOfState { get; set; }

        public string Message { get; set; }
    }
}
