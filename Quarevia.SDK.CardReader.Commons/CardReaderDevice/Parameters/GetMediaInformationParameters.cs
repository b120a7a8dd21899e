/*
 * Describes one get-media-information call as a single object. It pairs a media-information slot
 * with a MediaInformationEventHandler success callback, an ExceptionEventHandler failure callback
 * and an Exception property.
 */
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using System;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    internal class GetMediaInformationParameters
    {
        public Exception Exception { get; set; }

        public IMediaInformation MediaInformation { get; set; }

        public MediaInformationEventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
