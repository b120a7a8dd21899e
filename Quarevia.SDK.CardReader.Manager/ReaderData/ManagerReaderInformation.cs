/*
 * Public snapshot of a reader as returned to callers: its configuration, firmware string,
 * supported media type names and a key/value list of further details. ReaderInformationWrapper
 * builds it from the contract IReaderInformation and reuses the caller's original configuration.
 */
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    public class ManagerReaderInformation
    {
        public ManagerReaderConfiguration Configuration { get; set; }
        public string Firmware { get; set; }
        public ManagerStringList MediasTypeSupported { get; set; }
        public ManagerParameterList Information { get; set; }

        public ManagerReaderInformation(ManagerReaderConfiguration configuration, string firmware, ManagerStringList mediasTypeSupported, ManagerParameterList information)
        {
            Configuration = configuration;
            Firmware = firmware;
            MediasTypeSupported = mediasTypeSupported;
            Information = information;
        }
    }
}
