using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    /// <summary>
    /// all Informations of media
    /// </summary>
    public class MediaInformation : IMediaInformation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uid">UID the media</param>
        /// <param name="mediaTechnology">the media</param>
        /// <param name="authenticate">True is the card is authenticated</param>
        /// <param name="parameters">Parameters for configuration of media</param>
        /// <param name="mediaConfigurations">list of supported configuration</param>
        public MediaInformation(string uid, string mediaTechnology, bool authenticate, IParameterList parameters, IMediaConfigurationList mediaConfigurations)
        {
            // Null parameters and null configurations are replaced with empty lists, so both
            // properties are non-null right after construction. Uid and MediaTechnology are stored
            // as given, even when null. The public setters can still assign null later, so code
            // reading these properties after construction cannot assume non-null.
            if (parameters == null)
                parameters = new ParameterList();
            if (mediaConfigurations == null)
                mediaConfigurations = new MediaConfigurationList();
            Uid = uid;
            MediaTechnology = mediaTechnology;
            Authenticate = authenticate;
            Parameters = parameters;
            MediaConfigurations = mediaConfigurations;
        }

        /// <summary>
        /// UID the media
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// technology name of media
        /// </summary>
        public string MediaTechnology { get; set; }

        /// <summary>
        /// is the card authenticated
        /// </summary>
        public bool Authenticate { get; set; }

        /// <summary>
        /// Parameters for selected configuration of media
        /// </summary>
        public IParameterList Parameters { get; set; }

        /// <summary>
        /// list of supported configuration
        /// </summary>
        public IMediaConfigurationList MediaConfigurations { get; set; }
    }
}
