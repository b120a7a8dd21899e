namespace Quarevia.SDK.CardReader.EventArgs
{
    using System;

    /// <summary>
    /// Exception event argument class.
    /// </summary>
    public class ExceptionEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the exception.
        /// </summary>
        public Exception Exception
        {
            // No default value; it stays null until the raiser assigns an exception.
            get;
            set;
        }
    }
}
