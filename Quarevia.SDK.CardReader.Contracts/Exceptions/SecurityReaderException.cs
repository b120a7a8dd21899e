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
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public SecurityReaderException(string message) : base(message)
        {
        }

        #endregion
    }
}
