namespace Quarevia.SDK.CardReader.EventArgs
{
    using Quarevia.SDK.CardReader.ReaderState;

    /// <summary>
    /// The reader state change event argument class.
    /// </summary>
    public class ReaderStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the reader state.
        /// </summary>
        public IReaderState State
        {
            // Same shape as ReaderTypeOfStateChangedEventArgs; the separate type keeps the two
            // events apart.
            get;
            set;
        }
    }
}
