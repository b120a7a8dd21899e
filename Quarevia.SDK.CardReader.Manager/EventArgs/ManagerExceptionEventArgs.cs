/*
 * Carries the exception handed to the manager's exception callbacks.
 */
using System;

namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public class ManagerExceptionEventArgs : System.EventArgs
    {
        public Exception Exception { get; set; }
    }
}
