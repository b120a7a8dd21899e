/*
 * Converts lists of media data between SDK and manager forms, converting each entry through
 * MediaDataWrapper. Count and order are kept.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaDataListWrapper
	{

		public static IMediaDataList Convert(ManagerMediaData.ManagerMediaDataList managerMediasData)
		{
			// An explicit empty array makes the params constructor start the list empty before
			// entries are appended.
			var list = new MediaDataList(new IMediaData[0]);
			for (int i = 0; i < managerMediasData.Count; i++)
			{
				list.Add(MediaDataWrapper.Convert(managerMediasData[i]));
			}
			return list;
		}

		/// <summary>
		/// Reverse direction, building the manager list in the same index order.
		/// </summary>
		public static ManagerMediaData.ManagerMediaDataList Convert(IMediaDataList mediasData)
		{
			var list = new ManagerMediaData.ManagerMediaDataList();
			for (int i = 0; i < mediasData.Count; i++)
			{
				list.Add(MediaDataWrapper.Convert(mediasData[i]));
			}
			return list;
		}
	}
}
