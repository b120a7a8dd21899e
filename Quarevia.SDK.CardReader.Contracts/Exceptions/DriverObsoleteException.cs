using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The driver of the card reader is obsolete
    /// </summary>
    public class DriverObsoleteException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public DriverObsoleteException(string message) : base(message)
        {
        }

        #endregion
    }
}
