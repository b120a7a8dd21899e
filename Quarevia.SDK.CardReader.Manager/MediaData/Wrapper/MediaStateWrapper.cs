/*
 * Maps the media state between the manager and contracts enums in both directions.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using System;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaStateWrapper
    {
        public static MediaState Convert(ManagerMediaState mediaState)
        {
            // Only NoMedia and MediaPresent map. Any other value, for example one cast from an
            // int, throws ArgumentException with its number in the message.
            switch (mediaState)
            {
                case ManagerMediaState.NoMedia:
                    return MediaState.NoMedia;
                case ManagerMediaState.MediaPresent:
                    return MediaState.MediaPresent;
                default:
                    throw new ArgumentException("MediaState N°" + (int)mediaState + " is not valid");
            }
        }

        public static ManagerMediaState Convert(MediaState mediaState)
        {
            // Follows the same rule in the opposite direction: values other than NoMedia and
            // MediaPresent throw.
            switch (mediaState)
            {
                case MediaState.NoMedia:
                    return ManagerMediaState.NoMedia;
                case MediaState.MediaPresent:
                    return ManagerMediaState.MediaPresent;
                default:
                    throw new ArgumentException("MediaState N°" + (int)mediaState + " is not valid");
            }
        }
    }
}
