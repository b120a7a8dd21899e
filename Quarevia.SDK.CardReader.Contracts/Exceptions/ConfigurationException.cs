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
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public ConfigurationException(string message) : base(message)
        {
        }

        #endregion
    }
}
