using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// Media information in two variables
    /// </summary>
    internal class MediaInformation : IMediaInformation
    {
        //The media UID. This parameter must be formated to the right value for
        // some media (ChipOnCoil: chip number)
        public string Uid { get; set; }

        //The media technology. This paramter can be use for selecting the right session.
        public string MediaTechnology { get; set; }
        
        //Specifies if the MediaDevice must authenticate the attached media. 
        public bool Authenticate { get; set; }

        //Parameters for media information only for certain types
        public IParameterList Parameters { get; set; }

        //List of IMediaConfiguration
        public IMediaConfigurationList MediaConfigurations { get; set; }

        /// <summary>
        /// Contains media informations.
        /// </summary>
        /// <param name="uid">The media UID. This parameter must be formated to the right value for some media (ChipOnCoil: chip number)</param>
        /// <param name="mediaTechnology">The media technology. This paramter can be use for selecting the right session.</param>
        /// <param name="authenticate">Specifies if the MediaDevice must authenticate the attached media.</param>
        /// <param name="parameters">Parameters for media information only for certain type.</param>
        /// <param name="mediaConfigurations">List of MediaConfiguration</param>
        public MediaInformation(string uid, string mediaTechnology, bool authenticate, IParameterList parameters, IMediaConfigurationList mediaConfigurations)
        {
            // Both lists default to empty contract implementations, so Parameters and
            // MediaConfigurations are non-null right after construction. Later setter assignments
            // are not checked.
            if (parameters == null)
            {
                parameters = new ParameterList();
            }
            if (mediaConfigurations == null)
            {
                mediaConfigurations = new MediaConfigurationList();
            }
            // Uid is stored as given. Formatting for specific media, such as the ChipOnCoil chip
            // number, is left to the caller.
            Uid = uid;
            MediaTechnology = mediaTechnology;
            Authenticate = authenticate;
            Parameters = parameters;
            MediaConfigurations = mediaConfigurations;
        }

    }

}
