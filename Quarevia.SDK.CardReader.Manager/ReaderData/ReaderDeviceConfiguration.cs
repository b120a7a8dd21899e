/*
 * Contract-side configuration handed to a reader device. It carries an access object created by
 * the access factory in place of the port type, name and parameters, plus media configurations,
 * removal timeout and logging. ReaderConfigurationWrapper builds it and later reads back
 * MediasConfiguration and MediaRemoveTimeout; the constructor stores its arguments unchecked.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.Contracts.Access;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    internal class ReaderDeviceConfiguration : IReaderDeviceConfiguration
    {
        public IAccess Access { get; set; }
        public IMediaConfigurationList MediasConfiguration { get; set; }
        public int MediaRemoveTimeout { get; set; }
        public ILoggingService LoggingService { get; set; }

        public ReaderDeviceConfiguration(IAccess access, IMediaConfigurationList mediasConfiguration, int mediaRemoveTimeout, ILoggingService loggingService)
        {
            Access = access;
            MediasConfiguration = mediasConfiguration;
            MediaRemoveTimeout = mediaRemoveTimeout;
            LoggingService = loggingService;
        }
    }
}
