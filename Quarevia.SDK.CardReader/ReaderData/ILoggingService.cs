using System;

namespace Quarevia.SDK.CardReader.ReaderData {

    /// <summary>
    ///  Provides the standard services expected by the <see cref="ICardReader"/>.
    /// </summary>
    public interface ILoggingService {
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        /// <summary>
        /// These overloads let error and fatal entries carry the exception along with the message.
        /// </summary>
        void Error(string message, Exception exception);
        void Fatal(string message);
        void Fatal(string message, Exception exception);
    }
}
