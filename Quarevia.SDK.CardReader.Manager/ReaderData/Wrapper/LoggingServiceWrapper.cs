/*
 * Adapts the public IManagerLoggingService to the contract ILoggingService, so reader devices log
 * through the service the caller put in its ManagerReaderConfiguration. Each method forwards its
 * arguments unchanged to the method of the same name, with no filtering, formatting or exception
 * handling.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.ReaderData;

namespace Quarevia.SDK.CardReader.Manager.ReaderData.Wrapper
{
    internal class LoggingServiceWrapper : ILoggingService
    {
        private readonly IManagerLoggingService _loggingService;

        public LoggingServiceWrapper(IManagerLoggingService loggingService)
        {
            // Rejecting null here means no forwarding method needs its own check; a configuration
            // without a logging service therefore fails as soon as ReaderConfigurationWrapper
            // converts it.
            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            _loggingService = loggingService;
        }

        public void Debug(string message)
        {
            _loggingService.Debug(message);
        }

        public void Info(string message)
        {
            _loggingService.Info(message);
        }

        public void Warn(string message)
        {
            _loggingService.Warn(message);
        }

        public void Error(string message)
        {
            _loggingService.Error(message);
        }

        public void Error(string message, Exception exception)
        {
            _loggingService.Error(message, exception);
        }

        public void Fatal(string message)
        {
            _loggingService.Fatal(message);
        }

        public void Fatal(string message, Exception exception)
        {
            _loggingService.Fatal(message, exception);
        }
    }
}
