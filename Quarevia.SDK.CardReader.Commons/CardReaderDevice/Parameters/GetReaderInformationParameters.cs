/*
 * Describes one get-reader-information call as a single object. It pairs a reader-information slot
 * with a ReaderInformationEventHandler success callback, an ExceptionEventHandler failure callback
 * and an Exception property.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.ReaderData;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    internal class GetReaderInformationParameters
    {
        public Exception Exception { get; set; }

        public IReaderInformation ReaderInformation { get; set; }

        public ReaderInformationEventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
