namespace Quarevia.SDK.CardReader.EventArgs
{
    using System;
    using Quarevia.SDK.CardReader.ReaderData;

    /// <summary>
    /// ReaderInformation event argument class.
    /// </summary>
    public class ReaderInformationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the ReaderInformation.
        /// </summary>
        public ICardReaderInformation ReaderInformation
        {
            // Null unless the raiser assigns it; no default reader information is created.
            get;
            set;
        }
    }
}
