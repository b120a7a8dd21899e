namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.ReaderData.Wrapper;

    /// <summary>
    /// ReaderInformation event argument wrapper.
    /// </summary>
    internal static class ReaderInformationEventArgsWrapper
    {
        /// <summary>
        /// Convert and check ManagerReaderInformation in ReaderInformation.
        /// </summary>
        /// <param name="readerInformation">Input ManagerReaderInformation.</param>
        /// <returns>ReaderInformation.</returns>
        public static ReaderInformationEventArgs Convert(ManagerReaderInformationEventArgs readerInformation)
        {
            // Only ReaderInformation is carried over. The input args must not be null.
            return new ReaderInformationEventArgs()
                       {
                           ReaderInformation = ReaderInformationWrapper.Convert(readerInformation.ReaderInformation)
                       };
        }

        /// <summary>
        /// Convert and check ReaderInformation in ManagerReaderInformation.
        /// </summary>
        /// <param name="readerInformation">Input ReaderInformation.</param>
        /// <returns>ManagerReaderInformation.</returns>
        public static ManagerReaderInformationEventArgs Convert(ReaderInformationEventArgs readerInformation)
        {
            // Reverse mapping. Each call returns a new manager args object that wraps the
            // converted reader information.
            return new ManagerReaderInformationEventArgs()
                       {
                           ReaderInformation = ReaderInformationWrapper.Convert(readerInformation.ReaderInformation)
                       };
        }
    }
}
