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
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public DriverNotInstalledException(string message) : base(message)
        {
        }

        #endregion
    }
}
