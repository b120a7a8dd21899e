/*
 * Converts lists of media structures between SDK and manager forms, converting each element
 * through MediaStructureWrapper. Count and order are kept.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal class MediaStructureListWrapper
	{
		public static IMediaStructureList Convert(ManagerMediaData.ManagerMediaStructureList managerMediasStructure)
		{
			// An empty array makes the params constructor add nothing before elements are appended
			// in index order.
			var list = new MediaStructureList(new IMediaStructure[0]);
			for (int i = 0; i < managerMediasStructure.Count; i++)
			{
				list.Add(MediaStructureWrapper.Convert(managerMediasStructure[i]));
			}
			return list;
		}

		public static ManagerMediaData.ManagerMediaStructureList Convert(IMediaStructureList mediasStructure)
		{
			// The manager list is also created from an empty array, then filled in the same order.
			var list = new ManagerMediaData.ManagerMediaStructureList(new ManagerMediaData.ManagerMediaStructure[0]);
			for (int i = 0; i < mediasStructure.Count; i++)
			{
				list.Add(MediaStructureWrapper.Convert(mediasStructure[i]));
			}
			return list;
		}
	}

}
