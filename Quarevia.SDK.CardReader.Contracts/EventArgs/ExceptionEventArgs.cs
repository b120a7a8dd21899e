using System;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the exception event. It mainly contains the exception manages by the card reader device.
    /// </summary>
    public class ExceptionEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     Exception that have been manages by the card reader device
        /// </summary>
        public Exception Exception { get; set; }

        #endregion
    }
}
