using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The card reader is used before it has been initialized
    /// </summary>
    public class NotInitializedException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public NotInitializedException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public NotInitializedException(string message) : base(message)
        {
        }

        #endregion
    }
}
