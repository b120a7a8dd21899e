using System;
using Quarevia.SDK.CardReader.Contracts.ReaderState;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the reader type of state changed. It mainly contains the IReaderState that is the state of the card
    ///     reader reader.
    /// </summary>
    public class ReaderTypeOfStateChangedEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     IReaderState that is the state of the card reader reader.
        /// </summary>
        public IReaderState State { get; set; }

        #endregion
    }
}
