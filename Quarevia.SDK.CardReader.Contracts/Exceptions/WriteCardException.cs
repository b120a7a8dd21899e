using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     The media could not be written
    /// </summary>
    public class WriteCardException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public WriteCardException(string message) : base(message)
        {
        }

        #endregion
    }
}
