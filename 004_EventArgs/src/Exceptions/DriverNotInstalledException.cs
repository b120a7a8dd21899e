using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The driver of the card reader is not installed
    /// </summary>
    public class DriverNotInstalledException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public DriverNotInstalledException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public DriverNotInstalledException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Create the exception with a message and the exception that caused it
        /// </summary>
        /// <param name="message">message of the exception</param>
        /// <param name="innerException">exception that caused this one</param>
        public DriverNotInstalledException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
