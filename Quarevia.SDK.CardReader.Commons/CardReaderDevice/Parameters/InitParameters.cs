/*
 * Carries the reader device configuration for an init call, along with a plain EventHandler
 * completion callback, an exception callback and an Exception slot.
 */
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using System;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    internal class InitParameters
    {
        public Exception Exception { get; set; }

        public IReaderDeviceConfiguration ReaderDeviceConfiguration { get; set; }

        public EventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
