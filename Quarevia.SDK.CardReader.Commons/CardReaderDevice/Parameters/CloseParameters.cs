/*
 * Bundles a close call's completion callback and exception callback with a settable Exception
 * slot, and carries no input data.
 */
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using System;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice.Parameters
{
    internal class CloseParameters
    {
        public Exception Exception { get; set; }

        public EventHandler Callback { get; set; }

        public ExceptionEventHandler ExceptionCallback { get; set; }
    }
}
