/*
 * Contract-side counterpart of ManagerReaderInformation that uses IStringList and IParameterList
 * instead of the manager list types. ReaderInformationWrapper creates it in one direction and
 * reads it in the other. The constructor stores its arguments as given, without copying or
 * checking them.
 */
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    internal class ReaderInformation : IReaderInformation
    {
        public string Firmware { get; set; }
        public IStringList MediasTypeSupported { get; set; }
        public IReaderDeviceConfiguration Configuration { get; set; }
        public IParameterList Information { get; set; }

        public ReaderInformation(IReaderDeviceConfiguration configuration, string firmware, IStringList mediasTypeSupported, IParameterList information)
        {
            Configuration = configuration;
            Firmware = firmware;
            MediasTypeSupported = mediasTypeSupported;
            Information = information;
        }
    }
}
