/*
 * Converts media type data lists in both directions. Each direction builds a new list and adds
 * every element converted through MediaTypeDataWrapper, keeping count and order.
 */
namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal class MediaTypeDataListWrapper
    {
        public static Contracts.MediaData.IMediaTypeDataList Convert(
            ManagerMediaTypeDataList mediaTypeDatas)
        {
            var result = new MediaTypeDataList();
            for(var i = 0; i < mediaTypeDatas.Count;i++)
                result.Add(MediaTypeDataWrapper.Convert(mediaTypeDatas[i]));
            return result;
        }

        public static ManagerMediaTypeDataList Convert(
            Contracts.MediaData.IMediaTypeDataList mediaTypeDatas)
        {
            var managerMediaTypeDatas = new ManagerMediaTypeDataList();
            for (var i = 0; i < mediaTypeDatas.Count; i++)
                managerMediaTypeDatas.Add(MediaTypeDataWrapper.Convert(mediaTypeDatas[i]));
            return managerMediaTypeDatas;
        }
    }
}
