using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The firmware of the card reader is obsolete or does not support the operation
    /// </summary>
    public class FirmwareObsoleteException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public FirmwareObsoleteException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public FirmwareObsoleteException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Create the exception with a message and the exception that caused it
        /// </summary>
        /// <param name="message">message of the exception</param>
        /// <param name="innerException">exception that caused this one</param>
        public FirmwareObsoleteException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
