using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The port of the card reader cannot be opened
    /// </summary>
    public class CannotOpenPortException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public CannotOpenPortException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Create the exception with a message and the exception that caused it
        /// </summary>
        /// <param name="message">message of the exception</param>
        /// <param name="innerException">exception that caused this one</param>
        public CannotOpenPortException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
