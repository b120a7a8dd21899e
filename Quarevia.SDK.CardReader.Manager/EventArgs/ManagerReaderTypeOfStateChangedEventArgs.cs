/*
 * Carries a reader state for the ReaderTypeOfStateChanged event.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerReaderTypeOfStateChangedEventArgs : System.EventArgs
    {
        public ManagerReaderState State { get; set; }
    }
}
