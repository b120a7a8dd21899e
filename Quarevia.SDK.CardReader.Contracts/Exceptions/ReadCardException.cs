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
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public ReadCardException(string message) : base(message)
        {
        }

        #endregion
    }
}
