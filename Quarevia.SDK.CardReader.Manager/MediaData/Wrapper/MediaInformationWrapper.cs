/*
 * Converts media information between the manager and contracts models in both directions. The uid,
 * technology and authentication flag are copied, and the parameter and configuration lists are
 * converted through their wrappers.
 */
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaInformationWrapper
    {
        public static Contracts.MediaData.IMediaInformation Convert(ManagerMediaInformation mediaInformation)
        {
            // A null input becomes an object with empty uid and technology, false and null lists,
            // rather than null.
            if (mediaInformation == null)
            {
                return new MediaInformation(string.Empty, string.Empty, false, null,
                    null);
            }
            return new MediaInformation(mediaInformation.Uid, mediaInformation.MediaTechnology,
                mediaInformation.Authenticate,
                ParameterListWrapper.Convert(mediaInformation.Parameters),
                MediaConfigurationListWrapper.Convert(mediaInformation.MediaConfigurations));
        }

        public static ManagerMediaInformation Convert(Contracts.MediaData.IMediaInformation mediaInformation)
        {
            // Handles null input the same way as the opposite direction.
            if (mediaInformation == null)
            {
                return new ManagerMediaInformation(string.Empty, string.Empty, false, null,
                    null);
            }
            return new ManagerMediaInformation(mediaInformation.Uid, mediaInformation.MediaTechnology,
                mediaInformation.Authenticate,
                ParameterListWrapper.Convert(mediaInformation.Parameters),
                MediaConfigurationListWrapper.Convert(mediaInformation.MediaConfigurations));
        }
    }
}
