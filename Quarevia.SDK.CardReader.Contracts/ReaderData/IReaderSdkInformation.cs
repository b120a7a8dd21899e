using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Contracts.ReaderData
{
    /// <summary>
    /// Information about the use of the SDK card reader.
    /// </summary>
    public interface IReaderSdkInformation
    {
        /// <summary>
        /// Model name, picture bytes and supported access types, all read-only.
        /// </summary>
        string Model { get; }
        byte[] Picture { get; }
        IStringList AccessTypeSupported { get; }

    }

}
