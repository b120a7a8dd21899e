namespace Quarevia.SDK.CardReader.EventArgs
{
    using Quarevia.SDK.CardReader.ReaderState;

    /// <summary>
    /// The reader type of state change event argument class.
    /// </summary>
    public class ReaderTypeOfStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the reader state.
        /// </summary>
        public IReaderState State
        {
            // Holds the same IReaderState type as ReaderStateChangedEventArgs; only the event type
            // differs.
            get;
            set;
        }
    }
}
