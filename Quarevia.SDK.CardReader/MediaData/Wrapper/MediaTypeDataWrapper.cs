/*
 * Converts one media type data entry between SDK and manager forms. Name and Length are copied,
 * and the parameter list goes through ParameterListWrapper.
 */
using Utils = Quarevia.SDK.CardReader.Utils.Wrapper;
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaTypeDataWrapper
	{
		public static IMediaTypeData Convert(ManagerMediaData.ManagerMediaTypeData mediaTypeData)
		{
			// Length is copied unchanged, so a zero length stays zero in both directions.
			return new MediaTypeData(mediaTypeData.Name, mediaTypeData.Length,
				Utils.Wrapper.ParameterListWrapper.Convert(mediaTypeData.Parameters));
		}

		public static ManagerMediaData.ManagerMediaTypeData Convert(IMediaTypeData mediaTypeData)
		{
			return new ManagerMediaData.ManagerMediaTypeData(mediaTypeData.Name, mediaTypeData.Length,
				Utils.Wrapper.ParameterListWrapper.Convert(mediaTypeData.Parameters));
		}
	}
}
