/*
 * Converts a single card reader configuration between its SDK and SDK Manager forms. The media
 * configuration list and port parameters go through their own wrappers, while model type, port
 * type and removal timeout are copied as they are.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.MediaData.Wrapper;

namespace Quarevia.SDK.CardReader.ReaderData.Wrapper
{
    /// <summary>
    /// Wrapper class for CardReaderConfiguration
    /// </summary>
    static class ReaderConfigurationWrapper
    {
        /// <summary>
        /// Converts ManagerReaderConfiguration (SDK Manager) to ICardReaderConfiguration (SDK) 
        /// </summary>
        internal static ICardReaderConfiguration Convert(ManagerReaderConfiguration readerConfiguration)
        {
            // PortParameterWrapper returns a new PortParameters, so the constructor's null check
            // is not triggered from here. No logging service is carried over, so the result's
            // LoggingService is null.
            return new CardReaderConfiguration(readerConfiguration.ModelType, MediaConfigurationListWrapper.Convert(readerConfiguration.MediasConfiguration), readerConfiguration.PortType, PortParameterWrapper.Convert(readerConfiguration.PortParameter), readerConfiguration.MediaRemoveTimeout);
        }

        /// <summary>
        /// Converts ICardReaderConfiguration (SDK) to ManagerReaderConfiguration (SDK Manager) 
        /// </summary>
        internal static ManagerReaderConfiguration Convert(ICardReaderConfiguration readerConfiguration)
        {
            // The logging service is wrapped even when null; the wrapper then discards every
            // message.
            return new ManagerReaderConfiguration(readerConfiguration.ModelType, MediaConfigurationListWrapper.Convert(readerConfiguration.MediasConfiguration),
                                                  readerConfiguration.PortType, PortParameterWrapper.Convert(readerConfiguration.PortParameters), readerConfiguration.MediaRemoveTimeout,
                                                   new LoggingServiceWrapper(readerConfiguration.LoggingService));
        }
    }
}
