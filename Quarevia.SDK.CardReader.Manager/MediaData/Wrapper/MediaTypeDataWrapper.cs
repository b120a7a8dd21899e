/*
 * Converts one media type data entry between the manager and contracts models in both directions,
 * copying name and length and converting its parameter list through ParameterListWrapper.
 */
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaTypeDataWrapper
    {
        public static Contracts.MediaData.IMediaTypeData Convert(
            ManagerMediaTypeData mediaTypeData)
        {
            return new MediaTypeData(mediaTypeData.Name, mediaTypeData.Length,
                ParameterListWrapper.Convert(mediaTypeData.Parameters));
        }

        public static ManagerMediaTypeData Convert(
            Contracts.MediaData.IMediaTypeData mediaTypeData)
        {
            return new ManagerMediaTypeData(mediaTypeData.Name, mediaTypeData.Length,
                ParameterListWrapper.Convert(mediaTypeData.Parameters));
        }
    }
}
