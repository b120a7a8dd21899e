/*
 * Maps structure actions (Add, Delete, Execute) between the SDK and manager enumerations in both
 * directions, one case per member. Any other value throws ArgumentException with its numeric
 * value, so a new action needs a case in both methods.
 */
using System;

using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaActionStructureWrapper
	{
		/// <summary>
		/// MediaStructureWrapper calls this for each structure coming from the manager layer.
		/// </summary>
		public static MediaStructureAction Convert(ManagerMediaData.ManagerMediaStructureAction mediaStructureAction)
		{
			switch (mediaStructureAction)
			{
				case ManagerMediaData.ManagerMediaStructureAction.Add:
					return MediaStructureAction.Add;
				case ManagerMediaData.ManagerMediaStructureAction.Delete:
					return MediaStructureAction.Delete;
				case ManagerMediaData.ManagerMediaStructureAction.Execute:
					return MediaStructureAction.Execute;
				default:
					// The numeric value goes into the message so an unmapped value can still be
					// identified.
					throw new ArgumentException("MediaAction N°" + (int)mediaStructureAction + " is not valid");
			}
		}
		/// <summary>
		/// Reverse mapping, used when an SDK structure is converted for the manager layer.
		/// </summary>
		public static ManagerMediaData.ManagerMediaStructureAction Convert(MediaStructureAction mediaStructureAction)
		{
			switch (mediaStructureAction)
			{
				case MediaStructureAction.Add:
					return ManagerMediaData.ManagerMediaStructureAction.Add;
				case MediaStructureAction.Delete:
					return ManagerMediaData.ManagerMediaStructureAction.Delete;
				case MediaStructureAction.Execute:
					return ManagerMediaData.ManagerMediaStructureAction.Execute;
				default:
					throw new ArgumentException("MediaAction N°" + (int)mediaStructureAction + " is not valid");
			}
		}

	}
}
