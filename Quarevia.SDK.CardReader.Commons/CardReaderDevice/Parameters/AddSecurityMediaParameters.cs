/*
 * Holds the inputs and outcome of one add-security-media call: the media information, a completion
 * callback, an exception callback, and a settable Exception slot.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.EventArgs;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    internal class AddSecurityMediaParameters
    {
        public Exception Exception { get; set; }

        public IMediaInformation MediaInformation { get; set; }

        public EventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
