/*
 * Converts a single media configuration between SDK and manager forms by copying its media type
 * name and converting its parameter list through ParameterListWrapper.
 */
using Utils = Quarevia.SDK.CardReader.Utils.Wrapper;
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaConfigurationWrapper
	{
		public static IMediaConfiguration Convert(ManagerMediaData.ManagerMediaConfiguration mediaConfiguration)
		{
			// Reads both properties directly, so a null mediaConfiguration throws
			// NullReferenceException here instead of ArgumentException.
			return new MediaConfiguration(mediaConfiguration.MediaTypeName, Utils.Wrapper.ParameterListWrapper.Convert(mediaConfiguration.Parameters));
		}

		public static ManagerMediaData.ManagerMediaConfiguration Convert(IMediaConfiguration mediaConfiguration)
		{
			return new ManagerMediaData.ManagerMediaConfiguration(mediaConfiguration.MediaTypeName, Utils.Wrapper.ParameterListWrapper.Convert(mediaConfiguration.Parameters));
		}
	}
}
