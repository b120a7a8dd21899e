/*
 * Converts one media data entry between SDK and manager forms by combining the other wrappers. The
 * action goes through MediaActionWrapper, the format through FormatDataWrapper, the media type
 * data list through MediaTypeDataListWrapper and the status through MediaActionStatusWrapper. Name
 * and Value pass without conversion, and an unmapped action or status throws ArgumentException.
 */
using FormatWrapper = Quarevia.SDK.CardReader.FormatData.Wrapper.FormatDataWrapper;
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaDataWrapper
	{
		public static IMediaData Convert(ManagerMediaData.ManagerMediaData mediaData)
		{
			// Uses the internal MediaData constructor that takes a status, so the status reported
			// by the manager layer is kept instead of being reset to NoError as the public
			// constructors do.
			return new MediaData(mediaData.Name, MediaActionWrapper.Convert(mediaData.Action),
				FormatWrapper.Convert(mediaData.Format), MediaTypeDataListWrapper.Convert(mediaData.MediaTypeDatas),
				MediaActionStatusWrapper.Convert(mediaData.Status), mediaData.Value);
		}

		/// <summary>
		/// Value is handed over without conversion, whatever its runtime type.
		/// </summary>
		public static ManagerMediaData.ManagerMediaData Convert(IMediaData mediaData)
		{
			return new ManagerMediaData.ManagerMediaData(mediaData.Name, MediaActionWrapper.Convert(mediaData.Action),
				FormatWrapper.Convert(mediaData.Format), MediaTypeDataListWrapper.Convert(mediaData.MediaTypeDatas),
				MediaActionStatusWrapper.Convert(mediaData.Status), mediaData.Value);
		}
	}
}
