using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.ReaderData
{
    /// <summary>
    /// There is no constructor, so every property, including both lists, starts null until it is
    /// assigned.
    /// </summary>
    public class ReaderInformation : IReaderInformation
    {
        /// <summary>
        /// Firmware of reader
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// List of media type supported by reader
        /// </summary>
        public IStringList MediasTypeSupported { get; set; }

        /// <summary>
        /// Configuration of reader
        /// </summary>
        public IReaderDeviceConfiguration Configuration { get; set; }

        /// <summary>
        /// Possible parameters for this reader
        /// </summary>
        public IParameterList Information { get; set; }
    }
}
