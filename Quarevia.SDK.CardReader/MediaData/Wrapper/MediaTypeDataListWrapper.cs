/*
 * Converts lists of media type data between SDK and manager forms, converting each element through
 * MediaTypeDataWrapper. Count and order are kept.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaTypeDataListWrapper
	{

		public static IMediaTypeDataList Convert(ManagerMediaData.ManagerMediaTypeDataList mediaTypeDatas)
		{
			// An empty array gives an empty starting list, which is then filled in index order.
			var list = new MediaTypeDataList(new IMediaTypeData[0]);
			for (int i = 0; i < mediaTypeDatas.Count; i++)
			{
				list.Add(MediaTypeDataWrapper.Convert(mediaTypeDatas[i]));
			}
			return list;
		}

		/// <summary>
		/// Reverse direction; MediaDataWrapper calls it for each entry's MediaTypeDatas.
		/// </summary>
		public static ManagerMediaData.ManagerMediaTypeDataList Convert(IMediaTypeDataList mediaTypeDatas)
		{
			var list = new ManagerMediaData.ManagerMediaTypeDataList();
			for (int i = 0; i < mediaTypeDatas.Count; i++)
			{
				list.Add(MediaTypeDataWrapper.Convert(mediaTypeDatas[i]));
			}
			return list;
		}
	}
}
