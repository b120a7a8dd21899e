using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Contracts.ReaderData
{
    /// <summary>
    /// Represent information about a device
    /// </summary>
    public interface IReaderInformation
    {
        /// <summary>
        /// Version of the firmware used by the device
        /// </summary>
        string Firmware { get; set; }
        /// <summary>
        /// List of supported technology by the device
        /// </summary>
        IStringList MediasTypeSupported { get; set; }
        /// <summary>
        /// Configuration of the device
        /// </summary>
        IReaderDeviceConfiguration Configuration { get; set; }
        /// <summary>
        /// A set of parameters.
        /// These depend on the implementation of card reader.
        /// </summary>
        IParameterList Information { get; set; }
    }
}
