/*
 * Converts reader information between manager and contract types by handing each part to the
 * configuration, string list and parameter list wrappers.
 */
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.ReaderData.Wrapper
{
    internal static class ReaderInformationWrapper
    {
        public static IReaderInformation Convert(IAccessFactory accessFactory, ManagerReaderInformation readerInformation)
        {
            // Each call converts the configuration afresh, so the access factory creates a new
            // IAccess every time, and a ConfigurationException can be thrown here.
            return new ReaderInformation(ReaderConfigurationWrapper.Convert(accessFactory, readerInformation.Configuration),
                                         readerInformation.Firmware, StringListWrapper.Convert(readerInformation.MediasTypeSupported),
                                         ParameterListWrapper.Convert(readerInformation.Information));
        }

        public static ManagerReaderInformation Convert(IReaderInformation readerInformation, ManagerReaderConfiguration originalReaderConfiguration)
        {
            // The original manager configuration supplies the fields that the device-side
            // configuration lacks, as in ReaderConfigurationWrapper.
            return new ManagerReaderInformation(ReaderConfigurationWrapper.Convert(readerInformation.Configuration, originalReaderConfiguration), readerInformation.Firmware,
                                                StringListWrapper.Convert(readerInformation.MediasTypeSupported), ParameterListWrapper.Convert(readerInformation.Information));
        }
    }
}
