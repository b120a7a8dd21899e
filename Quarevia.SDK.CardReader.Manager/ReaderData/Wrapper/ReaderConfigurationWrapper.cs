/*
 * Translates reader configurations between the public manager types and the device contract types.
 * Toward the device, the supplied factory turns the port type, port name and converted parameters
 * into an IAccess. On the way back, only the media configurations and the removal timeout come
 * from the device; the other fields come from the configuration originally passed in.
 */
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Manager.MediaData.Wrapper;
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;
using IAccess = Quarevia.SDK.Contracts.Access.IAccess;

namespace Quarevia.SDK.CardReader.Manager.ReaderData.Wrapper
{
    internal static class ReaderConfigurationWrapper
    {
        public static IReaderDeviceConfiguration Convert(IAccessFactory accessFactory, ManagerReaderConfiguration readerConfiguration)
        {
            IAccess access = accessFactory.Create(readerConfiguration.PortType, readerConfiguration.PortParameter.Name, ParameterListWrapper.Convert(readerConfiguration.PortParameter.Parameters));

            // A null result from the factory becomes a ConfigurationException before any
            // configuration is built.
            if (access == null)
            {
                throw new ConfigurationException("No valid access type name");
            }

            return new ReaderDeviceConfiguration(access, MediaConfigurationListWrapper.Convert(readerConfiguration.MediasConfiguration), readerConfiguration.MediaRemoveTimeout, new LoggingServiceWrapper(readerConfiguration.LoggingService));
        }

        public static ManagerReaderConfiguration Convert(IReaderDeviceConfiguration readerConfiguration, ManagerReaderConfiguration originalReaderConfiguration)
        {
            // ModelType, PortType, PortParameter and LoggingService have no counterpart in
            // IReaderDeviceConfiguration; PortParameter is passed on as the same instance, not a
            // copy.
            return new ManagerReaderConfiguration(originalReaderConfiguration.ModelType, MediaConfigurationListWrapper.Convert(readerConfiguration.MediasConfiguration), originalReaderConfiguration.PortType, originalReaderConfiguration.PortParameter, readerConfiguration.MediaRemoveTimeout, originalReaderConfiguration.LoggingService);
        }
    }
}
