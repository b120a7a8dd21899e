/*
 * Converts media information between SDK and manager forms: Uid, technology and the authentication
 * flag are copied, while the parameter list and configuration list go through their wrappers. A
 * null input does not throw; it becomes a placeholder with empty strings and false.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;
using Utils = Quarevia.SDK.CardReader.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaInformationWrapper
	{
		public static IMediaInformation Convert(ManagerMediaData.ManagerMediaInformation mediaInformation)
		{
			// On null, the MediaInformation constructor replaces the two null lists with empty
			// ones, so callers can read Parameters and MediaConfigurations without checking for
			// null.
			if (null == mediaInformation)
				return new MediaInformation(string.Empty, string.Empty, false, null, null);

			return new MediaInformation(mediaInformation.Uid, mediaInformation.MediaTechnology, mediaInformation.Authenticate,
				Utils.Wrapper.ParameterListWrapper.Convert(mediaInformation.Parameters), MediaConfigurationListWrapper.Convert(mediaInformation.MediaConfigurations));
		}

		public static ManagerMediaData.ManagerMediaInformation Convert(IMediaInformation mediaInformation)
		{
			// The same placeholder is built for the manager layer, passing the two lists as null.
			if (null == mediaInformation)
				return new ManagerMediaData.ManagerMediaInformation(string.Empty, string.Empty, false,
					null, null);

			return new ManagerMediaData.ManagerMediaInformation(mediaInformation.Uid, mediaInformation.MediaTechnology, mediaInformation.Authenticate,
				Utils.Wrapper.ParameterListWrapper.Convert(mediaInformation.Parameters), MediaConfigurationListWrapper.Convert(mediaInformation.MediaConfigurations));
		}
	}
}
