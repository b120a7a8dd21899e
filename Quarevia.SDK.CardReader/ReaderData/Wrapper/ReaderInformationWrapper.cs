/*
 * Converts card reader information between SDK and SDK Manager forms. It rebuilds the object from
 * a converted configuration, the firmware name, the supported media type list and the additional
 * parameter list.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.ReaderData.Wrapper
{
    /// <summary>
    /// Wrapper class for CardReaderInformation
    /// </summary>
    static class ReaderInformationWrapper
    {
        /// <summary>
        /// Converts ManagerReaderInformation (SDK Manager) to ICardReaderInformation (SDK) 
        /// </summary>
        public static ICardReaderInformation Convert(ManagerReaderInformation readerInformation)
        {
            // A null MediasTypeSupported becomes an empty list, but a null Configuration or
            // Information throws NullReferenceException inside the wrappers. The returned
            // configuration carries no logging service.
            return new CardReaderInformation(ReaderConfigurationWrapper.Convert(readerInformation.Configuration), readerInformation.Firmware, StringListWrapper.Convert(readerInformation.MediasTypeSupported), ParameterListWrapper.Convert(readerInformation.Information));
        }

        /// <summary>
        /// Converts ICardReaderInformation (SDK) to ManagerReaderInformation (SDK Manager) 
        /// </summary>
        public static ManagerReaderInformation Convert(ICardReaderInformation readerInformation)
        {
            return new ManagerReaderInformation(ReaderConfigurationWrapper.Convert(readerInformation.Configuration), readerInformation.Firmware, StringListWrapper.Convert(readerInformation.MediasTypeSupported), ParameterListWrapper.Convert(readerInformation.Information));
        }
    }
}
