using System;
using Quarevia.SDK.CardReader.Contracts.ReaderData;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the GetReaderInformation response event. It contains the ReaderInformation.
    /// </summary>
    public class ReaderInformationEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     IReaderInformation that contains the information about the reader.
        /// </summary>
        public IReaderInformation ReaderInformation { get; set; }

        #endregion
    }
}
