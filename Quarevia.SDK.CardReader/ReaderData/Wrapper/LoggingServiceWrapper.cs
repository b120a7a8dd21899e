/*
 * Adapts an SDK ILoggingService to the IManagerLoggingService interface so the SDK Manager can log
 * through it. Every method forwards its message, and the exception where one is given, to the
 * same-named method of the wrapped service. When that service is null, the call does nothing.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;

namespace Quarevia.SDK.CardReader.ReaderData.Wrapper
{
    class LoggingServiceWrapper : IManagerLoggingService
    {
        /// <summary>
        /// May be null: ReaderConfigurationWrapper wraps the configuration's LoggingService even
        /// when none was set, and the five-argument CardReaderConfiguration constructor leaves it
        /// null.
        /// </summary>
        readonly ILoggingService _loggingService;

        public LoggingServiceWrapper(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        #region Logging methods Members

        public void Debug(string message)
        {
            if (_loggingService != null)
                _loggingService.Debug(message);
        }

        public void Info(string message)
        {
            if (_loggingService != null)
                _loggingService.Info(message);
        }

        public void Warn(string message)
        {
            if (_loggingService != null)
                _loggingService.Warn(message);
        }

        public void Error(string message)
        {
            if (_loggingService != null)
                _loggingService.Error(message);
        }

        public void Error(string message, Exception exception)
        {
            if (_loggingService != null)
                _loggingService.Error(message, exception);
        }

        public void Fatal(string message)
        {
            if (_loggingService != null)
                _loggingService.Fatal(message);
        }

        public void Fatal(string message, Exception exception)
        {
            if (_loggingService != null)
                _loggingService.Fatal(message, exception);
        }

        #endregion
    }
}
