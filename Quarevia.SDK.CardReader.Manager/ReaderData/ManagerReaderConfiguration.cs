/*
 * Public, mutable description of one reader that ReaderConfigurationWrapper turns into the
 * device-side configuration and back again.
 */
using Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    public class ManagerReaderConfiguration
    {
        public string ModelType { get; set; }
        public string PortType { get; set; }
        public ManagerPortParameter PortParameter { get; set; }
        public ManagerMediaConfigurationList MediasConfiguration { get; set; }
        public int MediaRemoveTimeout { get; set; }
        public IManagerLoggingService LoggingService { get; set; }

        /// <summary>
        /// Nothing is checked here: a null PortParameter fails when its Name is read during
        /// conversion, and a null LoggingService is rejected by LoggingServiceWrapper. The argument
        /// order differs from the property order.
        /// </summary>
        public ManagerReaderConfiguration(string modelType, ManagerMediaConfigurationList mediasConfiguration, string portType, ManagerPortParameter portParameters, int mediaRemoveTimeout, IManagerLoggingService loggingService)
        {
            ModelType = modelType;
            MediasConfiguration = mediasConfiguration;
            PortType = portType;
            PortParameter = portParameters;
            MediaRemoveTimeout = mediaRemoveTimeout;
            LoggingService = loggingService;
        }
    }
}
