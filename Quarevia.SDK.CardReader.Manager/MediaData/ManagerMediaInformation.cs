using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// Media information in two variables
    /// </summary>
    public class ManagerMediaInformation
    {
        //The media UID. This parameter must be formated to the right value for
        // some media (ChipOnCoil: chip number)
        public string Uid { get; set; }

        //The media technology. This paramter can be use for selecting the right session.
        public string MediaTechnology { get; set; }
        
        //Specifies if the MediaDevice must authenticate the attached media. 
        public bool Authenticate { get; set; }

        //Parameters for media information only for certain types
        public ManagerParameterList Parameters { get; set; }

        //List of ManagerMediaConfiguration
        public ManagerMediaConfigurationList MediaConfigurations { get; set; }

        /// <summary>
        /// Contains media informations.
        /// </summary>
        /// <param name="uid">The media UID. This parameter must be formated to the right value for some media (ChipOnCoil: chip number)</param>
        /// <param name="mediaTechnology">The media technology. This paramter can be use for selecting the right session.</param>
        /// <param name="authenticate">Specifies if the MediaDevice must authenticate the attached media.</param>
        /// <param name="parameters">Parameters for media information only for certain type.</param>
        /// <param name="mediaConfigurations">List of MediaConfiguration</param>
        public ManagerMediaInformation(string uid, string mediaTechnology, bool authenticate, ManagerParameterList parameters, ManagerMediaConfigurationList mediaConfigurations)
        {
            // Both lists default to empty ones, so Parameters and MediaConfigurations are non-null
            // right after construction. Later assignments through the setters are not checked and
            // may store null.
            if (parameters == null)
            {
                parameters = new ManagerParameterList();
            }
            if (mediaConfigurations == null)
            {
                mediaConfigurations = new ManagerMediaConfigurationList();
            }
            // Uid is stored as given. Any media-specific formatting, such as the chip number for
            // ChipOnCoil, is up to the caller.
            Uid = uid;
            MediaTechnology = mediaTechnology;
            Authenticate = authenticate;
            Parameters = parameters;
            MediaConfigurations = mediaConfigurations;
        }
    }
}
