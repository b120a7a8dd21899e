using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The media could not be read
    /// </summary>
    public class ReadCardException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public ReadCardException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public ReadCardException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Create the exception with a message and the exception that caused it
        /// </summary>
        /// <param name="message">message of the exception</param>
        /// <param name="innerException">exception that caused this one</param>
        public ReadCardException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
