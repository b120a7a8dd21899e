/*
 * Converts the read or write media action between the SDK and manager enumerations in both
 * directions. Only Read and Write are mapped; any other value throws ArgumentException naming its
 * number.
 */
using System;

using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaActionWrapper
	{
		/// <summary>
		/// MediaDataWrapper calls this for the Action of each media data entry.
		/// </summary>
		public static MediaAction Convert(ManagerMediaData.ManagerMediaAction mediaAction)
		{
			switch (mediaAction)
			{
				case ManagerMediaData.ManagerMediaAction.Read:
					return MediaAction.Read;
				case ManagerMediaData.ManagerMediaAction.Write:
					return MediaAction.Write;
				default:
					throw new ArgumentException("MediaAction N°" + (int)mediaAction + " is not valid");
			}
		}


		/// <summary>
		/// Reverse mapping for SDK media data sent to the manager layer.
		/// </summary>
		public static ManagerMediaData.ManagerMediaAction Convert(MediaAction mediaAction)
		{
			switch (mediaAction)
			{
				case MediaAction.Read:
					return ManagerMediaData.ManagerMediaAction.Read;
				case MediaAction.Write:
					return ManagerMediaData.ManagerMediaAction.Write;
				default:
					throw new ArgumentException("MediaAction N°" + (int)mediaAction + " is not valid");
			}
		}
	}
}
