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
        ///     Create the exception with a message
        /// </summary>
        /// <param name="message">message of the exception</param>
        public FirmwareObsoleteException(string message) : base(message)
        {
        }

        #endregion
    }
}
