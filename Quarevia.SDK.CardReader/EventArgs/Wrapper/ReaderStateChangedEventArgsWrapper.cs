namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.ReaderState.Wrapper;

    /// <summary>
    /// The reader state event args wrapper.
    /// </summary>
    internal static class ReaderStateChangedEventArgsWrapper
    {
        /// <summary>
        /// Convert and check the EventArgs ManagerReaderStateChangedEventArgs in EventArgs ReaderStateChangedEventArgs.
        /// </summary>
        /// <param name="readerStateEventArgs">The EventArgs ManagerReaderStateChangedEventArgs to convert and check.</param>
        /// <returns>Returns the EventArgs ReaderStateChangedEventArgs.</returns>
        public static ReaderStateChangedEventArgs Convert(ManagerReaderStateChangedEventArgs readerStateEventArgs)
        {
            // State goes through ReaderStateWrapper, the same converter the type-of-state args
            // use, so both events map states the same way.
            return new ReaderStateChangedEventArgs()
                       {
                           State = ReaderStateWrapper.Convert(readerStateEventArgs.State)
                       };
        }

        /// <summary>
        /// Convert and check the EventArgs ReaderStateChangedEventArgs in EventArgs ManagerReaderStateChangedEventArgs.
        /// </summary>
        /// <param name="readerStateEventArgs">The EventArgs ReaderStateChangedEventArgs to convert and check.</param>
        /// <returns>Returns the EventArgs ManagerReaderStateChangedEventArgs.</returns>
        public static ManagerReaderStateChangedEventArgs Convert(ReaderStateChangedEventArgs readerStateEventArgs)
        {
            // Reverse mapping. The input must not be null.
            return new ManagerReaderStateChangedEventArgs()
                       {
                           State = ReaderStateWrapper.Convert(readerStateEventArgs.State)
                       };
        }
    }
}
