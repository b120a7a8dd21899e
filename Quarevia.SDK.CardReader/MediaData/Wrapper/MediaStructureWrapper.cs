/*
 * Converts one media structure between SDK and manager forms. The action goes through
 * MediaActionStructureWrapper, the type structure list through MediaTypeStructureListWrapper and
 * the status through MediaActionStatusWrapper.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal class MediaStructureWrapper
	{
		public static IMediaStructure Convert(ManagerMediaData.ManagerMediaStructure mediaStructure)
		{
			// Uses the internal MediaStructure constructor, so the manager's status is kept
			// instead of defaulting to NoError.
			return new MediaStructure(mediaStructure.Name, MediaActionStructureWrapper.Convert(mediaStructure.Action),
				MediaTypeStructureListWrapper.Convert(mediaStructure.MediaTypeStructures), MediaActionStatusWrapper.Convert(mediaStructure.Status));
		}
		
		/// <summary>
		/// Reverse direction; an unmapped action or status throws ArgumentException.
		/// </summary>
		public static ManagerMediaData.ManagerMediaStructure Convert(IMediaStructure mediaStructure)
		{
			return new ManagerMediaData.ManagerMediaStructure(mediaStructure.Name, MediaActionStructureWrapper.Convert(mediaStructure.Action),
				MediaTypeStructureListWrapper.Convert(mediaStructure.MediaTypeStructures), MediaActionStatusWrapper.Convert(mediaStructure.Status));
		}
	}
}
