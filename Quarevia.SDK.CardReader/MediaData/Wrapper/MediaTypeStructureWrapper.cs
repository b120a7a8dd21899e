/*
 * Converts one media type structure between SDK and manager forms. It copies the name, passes the
 * structure bytes without conversion and converts the parameter list through ParameterListWrapper.
 */
using Utils = Quarevia.SDK.CardReader.Utils.Wrapper;
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal class MediaTypeStructureWrapper
	{
		public static IMediaTypeStructure Convert(ManagerMediaData.ManagerMediaTypeStructure mediaTypeStructure)
		{
			// StructureData is passed as is, so a null array, as for a delete action, stays null.
			return new MediaTypeStructure(mediaTypeStructure.Name, mediaTypeStructure.StructureData, Utils.Wrapper.ParameterListWrapper.Convert(mediaTypeStructure.Parameters));
		}

		public static ManagerMediaData.ManagerMediaTypeStructure Convert(IMediaTypeStructure mediaTypeStructure)
		{
			return new ManagerMediaData.ManagerMediaTypeStructure(mediaTypeStructure.Name, mediaTypeStructure.StructureData, Utils.Wrapper.ParameterListWrapper.Convert(mediaTypeStructure.Parameters));
		}
	}
}
