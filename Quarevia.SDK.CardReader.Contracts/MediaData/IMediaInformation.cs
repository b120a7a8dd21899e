using Quarevia.SDK.CardReader.Contracts.Utils;
namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// Represent a media information
    /// </summary>
    public interface IMediaInformation
    {
        /// <summary>
        /// UID of the media
        /// </summary>
        string Uid { get; set; }
        /// <summary>
        /// Type of technology of the media.
        /// </summary>
        string MediaTechnology { get; set; }
        /// <summary>
        /// Indicate if the media need authentification
        /// </summary>
        bool Authenticate { get; set; }
        /// <summary>
        /// A set of parameters.
        /// These depend on the implementation of card reader.
        /// </summary>
        IParameterList Parameters { get; set; }
        /// <summary>
        /// A lis of media configuration.
        /// These depend on the implementation of card reader.
        /// </summary>
        IMediaConfigurationList MediaConfigurations { get; set; }
    }
}
