using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.Contracts.Access;

namespace Quarevia.SDK.CardReader.Contracts.ReaderData
{
    /// <summary>
    /// Configuration of the device.
    /// </summary>
    public interface IReaderDeviceConfiguration
    {
        /// <summary>
        /// Access to the device
        /// </summary>
        IAccess Access { get; set; }
        /// <summary>
        /// Configuration for the medias
        /// </summary>
        IMediaConfigurationList MediasConfiguration { get; set; }
        /// <summary>
        /// The media measure timeout when the device check if a media is removed.
        /// When set to zero, no measure are performed.
        /// </summary>
        int MediaRemoveTimeout { get; set; }
        /// <summary>
        /// LoggingService to be used by the device
        /// </summary>
        ILoggingService LoggingService { get; set; }
    }
}
