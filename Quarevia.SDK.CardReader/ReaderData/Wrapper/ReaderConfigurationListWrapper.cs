/*
 * Converts lists of card reader configurations between SDK and SDK Manager forms, one element at a
 * time through ReaderConfigurationWrapper. The original order and count are kept, and an empty
 * list yields an empty list.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;

namespace Quarevia.SDK.CardReader.ReaderData.Wrapper
{
    /// <summary>
    /// Wrapper class for CardReaderConfigurationList
    /// </summary>
    class ReaderConfigurationListWrapper
    {
        /// <summary>
        /// Converts ManagerReaderConfigurationList (SDK Manager) to ICardReaderConfigurationList (SDK) 
        /// </summary>
        public static ICardReaderConfigurationList Convert(ManagerReaderConfigurationList managerReaderConfigurations)
        {
            var readerConfigurations = new CardReaderConfigurationList();
            // A null list throws NullReferenceException here when Count is read.
            for (int i = 0; i < managerReaderConfigurations.Count; i++)
            {
                // Elements coming from the Manager side are built with the five-argument
                // constructor, so each result has a null LoggingService.
                readerConfigurations.Add(ReaderConfigurationWrapper.Convert(managerReaderConfigurations[i]));    
            }
            return readerConfigurations;
        }

        /// <summary>
        /// Converts ICardReaderConfigurationList (SDK) to ManagerReaderConfigurationList (SDK Manager) 
        /// </summary>
        public static ManagerReaderConfigurationList Convert(ICardReaderConfigurationList cardReaderConfigurations)
        {
            var readerConfigurations = new ManagerReaderConfigurationList();
            for (int i = 0; i < cardReaderConfigurations.Count; i++)
            {
                // Each element gets its own LoggingServiceWrapper around its own LoggingService.
                readerConfigurations.Add(ReaderConfigurationWrapper.Convert(cardReaderConfigurations[i]));
            }
            return readerConfigurations;
        }
    }
}
