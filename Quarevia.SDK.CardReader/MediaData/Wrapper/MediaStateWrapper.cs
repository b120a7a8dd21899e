/*
 * Maps media presence states between the SDK and manager enumerations in both directions. Only
 * NoMedia and MediaPresent are mapped; any other value throws ArgumentException with its number.
 */
using System;

using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaStateWrapper
	{
		/// <summary>
		/// Turns a manager-layer presence state into the SDK state.
		/// </summary>
		public static MediaState Convert(ManagerMediaData.ManagerMediaState mediaState)
		{
			switch (mediaState)
			{
				case ManagerMediaData.ManagerMediaState.NoMedia:
					return MediaState.NoMedia;
				case ManagerMediaData.ManagerMediaState.MediaPresent:
					return MediaState.MediaPresent;
				default:
					// A state added to either enumeration without a case here ends up at this
					// throw.
					throw new ArgumentException("MediaState N°" + (int)mediaState + " is not valid");
			}
		}


		/// <summary>
		/// Reverse mapping, with the same two cases and the same error text.
		/// </summary>
		public static ManagerMediaData.ManagerMediaState Convert(MediaState mediaState)
		{
			switch (mediaState)
			{
				case MediaState.NoMedia:
					return ManagerMediaData.ManagerMediaState.NoMedia;
				case MediaState.MediaPresent:
					return ManagerMediaData.ManagerMediaState.MediaPresent;
				default:
					throw new ArgumentException("MediaState N°" + (int)mediaState + " is not valid");
			}
		}
	}

}
