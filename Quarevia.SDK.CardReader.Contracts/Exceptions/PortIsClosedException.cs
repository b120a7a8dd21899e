using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The port of the card reader is closed
    /// </summary>
    public class PortIsClosedException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public PortIsClosedException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public PortIsClosedException(string message) : base(message)
        {
        }

        #endregion
    }
}
