/*
 * Carries the reader information returned to a GetReaderInformation callback.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerReaderInformationEventArgs : System.EventArgs
    {
        public ManagerReaderInformation ReaderInformation { get; set; }
    }
}
