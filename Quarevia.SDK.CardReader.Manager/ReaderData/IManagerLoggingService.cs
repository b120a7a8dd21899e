using System;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    /// <summary>
    /// Logging facilities handed to the card reader devices
    /// </summary>
    public interface IManagerLoggingService
    {
        /// <summary>
        /// Error and Fatal are the only levels with an overload that takes the exception.
        /// </summary>
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Error(string message, Exception exception);
        void Fatal(string message);
        void Fatal(string message, Exception exception);
    }
}
