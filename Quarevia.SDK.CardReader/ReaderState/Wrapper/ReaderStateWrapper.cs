using System;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.ReaderState.Wrapper
{
    /// <summary>
    /// Wrapper class for ReaderState
    /// </summary>
    static class ReaderStateWrapper
    {
        /// <summary>
        /// Converts ManagerReaderState (SDK Manager) to ReaderState (SDK) 
        /// </summary>
        public static IReaderState Convert(ManagerReaderState readerState)
        {
            // The argument must not be null. Unmapped State or TypeOfState values throw
            // ArgumentException from the enum wrappers, in both directions.
            return new ReaderState(StateOfCardReaderWrapper.Convert(readerState.State), StateOfCardReaderTypeWrapper.Convert(readerState.TypeOfState), readerState.Message);
        }

        /// <summary>
        /// Converts ReaderState (SDK) to ManagerReaderState (SDK Manager) 
        /// </summary>
        public static ManagerReaderState Convert(IReaderState readerState)
        {
            return new ManagerReaderState(StateOfCardReaderWrapper.Convert(readerState.State), StateOfCardReaderTypeWrapper.Convert(readerState.TypeOfState), readerState.Message);
        }
    }
}
