using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The card reader or the media refused the access (authentication, rights)
    /// </summary>
    public class SecurityReaderException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public SecurityReaderException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public SecurityReaderException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Create the exception with a message and the exception that caused it
        /// </summary>
        /// <param name="message">message of the exception</param>
        /// <param name="innerException">exception that caused this one</param>
        public SecurityReaderException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
