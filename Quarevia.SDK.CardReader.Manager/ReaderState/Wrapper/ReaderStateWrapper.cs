/*
 * Maps a reader state between the manager and contract types field by field. State and TypeOfState
 * go through their enum wrappers, and Message is copied as is.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.ReaderState;
using ManagerReaderState = Quarevia.SDK.CardReader.Manager.ReaderState.ManagerReaderState;
using ManagerStateOfCardReader = Quarevia.SDK.CardReader.Manager.ReaderState.ManagerStateOfCardReader;
using ManagerStateOfCardReaderType = Quarevia.SDK.CardReader.Manager.ReaderState.ManagerStateOfCardReaderType;
using ReaderState = Quarevia.SDK.CardReader.Manager.ReaderState.ReaderState;
using StateOfCardReader = Quarevia.SDK.CardReader.Contracts.ReaderState.StateOfCardReader;
using StateOfCardReaderType = Quarevia.SDK.CardReader.Contracts.ReaderState.StateOfCardReaderType;

namespace Quarevia.SDK.CardReader.Manager.ReaderState.Wrapper
{
    internal static class ReaderStateWrapper
    {
        /// <summary>
        /// Convert to contract object
        /// </summary>
        public static IReaderState Convert(ManagerReaderState readerState)
        {
            // An undefined State or TypeOfState value makes the enum wrapper throw
            // ArgumentException, so no partly converted state is returned.
            return new ReaderState(StateOfCardReaderWrapper.Convert(readerState.State), StateOfCardReaderTypeWrapper.Convert(readerState.TypeOfState),
                                   readerState.Message);
        }

        /// <summary>
        /// Convert to manager object
        /// </summary>
        public static ManagerReaderState Convert(IReaderState readerState)
        {
            // Same mapping in reverse; the contract state may come from any IReaderState
            // implementation, not only ReaderState, and its Message reference is reused.
            return new ManagerReaderState(StateOfCardReaderWrapper.Convert(readerState.State),
                                          StateOfCardReaderTypeWrapper.Convert(readerState.TypeOfState), readerState.Message);
        }
    }
}
