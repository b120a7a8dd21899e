/*
 * Translates media action status values between the SDK enumeration and the manager layer's
 * enumeration, in both directions, by an explicit case for each member rather than a numeric cast.
 * Both Convert overloads map the same seven statuses onto their namesakes, so a status survives a
 * round trip unchanged. Any value without a case throws ArgumentException carrying its numeric
 * value. Adding a status to either enumeration needs a case in both methods, or converting that
 * status will throw.
 */
using System;

using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaActionStatusWrapper
	{
		/// <summary>
		/// Turns a status reported by the manager layer into the SDK status; MediaDataWrapper and
		/// MediaStructureWrapper call it while building SDK objects.
		/// </summary>
		public static MediaActionStatus Convert(ManagerMediaData.ManagerMediaActionStatus mediaActionStatus)
		{
			switch (mediaActionStatus)
			{
			case ManagerMediaData.ManagerMediaActionStatus.CommunicationError:
				return MediaActionStatus.CommunicationError;
			case ManagerMediaData.ManagerMediaActionStatus.ConfigurationError:
				return MediaActionStatus.ConfigurationError;
			case ManagerMediaData.ManagerMediaActionStatus.ExcessiveLength:
				return MediaActionStatus.ExcessiveLength;
			case ManagerMediaData.ManagerMediaActionStatus.MediaCardDataNotFound:
				return MediaActionStatus.MediaCardDataNotFound;
			case ManagerMediaData.ManagerMediaActionStatus.NoError:
				return MediaActionStatus.NoError;
			case ManagerMediaData.ManagerMediaActionStatus.SecurityError:
				return MediaActionStatus.SecurityError;
			case ManagerMediaData.ManagerMediaActionStatus.DataFormatInvalid:
				return MediaActionStatus.DataFormatInvalid;
			default:
				// Reached by any value with no case above, such as an integer cast into the enum;
				// if 99 had no case, the message would read "MediaActionStatus N°99 is not valid".
				throw new ArgumentException("MediaActionStatus N°" + (int) mediaActionStatus + " is not valid");
			}
		}

		/// <summary>
		/// Reverse direction, used when SDK media data and structures are handed to the manager
		/// layer.
		/// </summary>
		public static ManagerMediaData.ManagerMediaActionStatus Convert(MediaActionStatus mediaActionStatus)
		{
			switch (mediaActionStatus)
			{
			case MediaActionStatus.CommunicationError:
				return ManagerMediaData.ManagerMediaActionStatus.CommunicationError;
			case MediaActionStatus.ConfigurationError:
				return ManagerMediaData.ManagerMediaActionStatus.ConfigurationError;
			case MediaActionStatus.ExcessiveLength:
				return ManagerMediaData.ManagerMediaActionStatus.ExcessiveLength;
			case MediaActionStatus.MediaCardDataNotFound:
				return ManagerMediaData.ManagerMediaActionStatus.MediaCardDataNotFound;
			case MediaActionStatus.NoError:
				return ManagerMediaData.ManagerMediaActionStatus.NoError;
			case MediaActionStatus.SecurityError:
				return ManagerMediaData.ManagerMediaActionStatus.SecurityError;
			case MediaActionStatus.DataFormatInvalid:
				return ManagerMediaData.ManagerMediaActionStatus.DataFormatInvalid;
			default:
				// Both directions use the same message, so the text alone does not tell which
				// enumeration held the value.
				throw new ArgumentException("MediaActionStatus N°" + (int) mediaActionStatus + " is not valid");
			}
		}
	}
}
