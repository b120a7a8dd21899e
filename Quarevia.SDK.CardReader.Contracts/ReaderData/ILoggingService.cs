using System;

namespace Quarevia.SDK.CardReader.Contracts.ReaderData
{
    /// <summary>
    ///     Provide logging facitlities for the card reader device
    /// </summary>
    public interface ILoggingService
    {
        /// <summary>
        ///     Register a debug
        /// </summary>
        /// <param name="message">log message</param>
        void Debug(string message);
        /// <summary>
        ///     Register a information
        /// </summary>
        /// <param name="message">log message</param>
        void Info(string message);
        /// <summary>
        ///     Register a warning
        /// </summary>
        /// <param name="message">log message</param>
        void Warn(string message);
        /// <summary>
        ///     Register an error message
        /// </summary>
        /// <param name="message">log message</param>
        void Error(string message);
        /// <summary>
        ///     Register an error message and its exception
        /// </summary>
        /// <param name="message">log message</param>
        /// <param name="exception">error</param>
        void Error(string message, Exception exception);
        /// <summary>
        ///     Register an fatal error message
        /// </summary>
        /// <param name="message">log message</param>
        void Fatal(string message);
        /// <summary>
        ///     Register an fatal error message and its exception
        /// </summary>
        /// <param name="message">log message</param>
        /// <param name="exception">error</param>
        void Fatal(string message, Exception exception);
    }
}
