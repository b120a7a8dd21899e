using System;

namespace Quarevia.SDK.CardReader.Contracts.Exceptions
{
    /// <summary>
    ///     A configuration value is missing or not valid
    /// </summary>
    public class ConfigurationException : Exception
    {
        #region Constructors

        /// <summary>
        ///     Create the exception without message
        /// </summary>
        public ConfigurationException()
        {
        }

        /// <summary>
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public ConfigurationException(string message) : base(message)
        {
        }

        /// <summary>
        ///     Create the exception with a message and the exception that caused it
        /// </summary>
        /// <param name="message">message of the exception</param>
        /// <param name="innerException">exception that caused this one</param>
        public ConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        #endregion
    }
}
