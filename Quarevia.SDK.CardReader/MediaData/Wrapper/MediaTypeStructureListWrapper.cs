/*
 * Converts lists of media type structures between SDK and manager forms, converting each element
 * through MediaTypeStructureWrapper. Count and order are kept.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal class MediaTypeStructureListWrapper
	{
		public static IMediaTypeStructureList Convert(ManagerMediaData.ManagerMediaTypeStructureList managerMediasTypeStructure)
		{
			// An empty array makes the params constructor start the list empty before elements are
			// appended.
			var list = new MediaTypeStructureList(new IMediaTypeStructure[0]);
			for (int i = 0; i < managerMediasTypeStructure.Count; i++)
			{
				list.Add(MediaTypeStructureWrapper.Convert(managerMediasTypeStructure[i]));
			}
			return list;
		}

		public static ManagerMediaData.ManagerMediaTypeStructureList Convert(IMediaTypeStructureList mediasTypeStructure)
		{
			// The manager list is also built from an empty array and filled in index order;
			// MediaStructureWrapper calls this method.
			var list = new ManagerMediaData.ManagerMediaTypeStructureList(new ManagerMediaData.ManagerMediaTypeStructure[0]);
			for (int i = 0; i < mediasTypeStructure.Count; i++)
			{
				list.Add(MediaTypeStructureWrapper.Convert(mediasTypeStructure[i]));
			}
			return list;
		}
	}

}
