namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.ReaderState.Wrapper;

    /// <summary>
    /// The reader type of state event args wrapper.
    /// </summary>
    internal static class ReaderTypeOfStateChangedEventArgsWrapper
    {
        /// <summary>
        /// Convert and check the EventArgs ManagerReaderTypeOfStateChangedEventArgs in EventArgs ReaderTypeOfStateChangedEventArgs.
        /// </summary>
        /// <param name="readerTypeOfStateEventArgs">The EventArgs ManagerReaderTypeOfStateChangedEventArgs to convert and check.</param>
        /// <returns>Returns the EventArgs ReaderTypeOfStateChangedEventArgs.</returns>
        public static ReaderTypeOfStateChangedEventArgs Convert(ManagerReaderTypeOfStateChangedEventArgs readerTypeOfStateEventArgs)
        {
            // Shares ReaderStateWrapper with ReaderStateChangedEventArgsWrapper, so a change to
            // the state mapping affects both events.
            return new ReaderTypeOfStateChangedEventArgs()
                       {
                           State = ReaderStateWrapper.Convert(readerTypeOfStateEventArgs.State)
                       };
        }

        /// <summary>
        /// Convert and check the EventArgs ReaderTypeOfStateChangedEventArgs in EventArgs ManagerReaderTypeOfStateChangedEventArgs.
        /// </summary>
        /// <param name="readerTypeOfStateEventArgs">The EventArgs ReaderTypeOfStateChangedEventArgs to convert and check.</param>
        /// <returns>Returns the EventArgs ManagerReaderTypeOfStateChangedEventArgs.</returns>
        public static ManagerReaderTypeOfStateChangedEventArgs Convert(ReaderTypeOfStateChangedEventArgs readerTypeOfStateEventArgs)
        {
            // Reverse direction. The result is a new manager args object and the input is left
            // unchanged.
            return new ManagerReaderTypeOfStateChangedEventArgs()
                       {
                           State = ReaderStateWrapper.Convert(readerTypeOfStateEventArgs.State)
                       };
        }
    }
}
