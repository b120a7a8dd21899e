/*
 * Translates action status codes between the manager enum ManagerMediaActionStatus and the
 * contracts enum MediaActionStatus, in both directions. Each Convert uses a switch to map a member
 * to the member of the same name in the other enum, so a handled value round-trips unchanged.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using System;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    /// <summary>
    /// Media status wrapper.
    /// </summary>
    internal static class MediaActionStatusWrapper
    {
        /// <summary>
        /// Convert each MediaActionStatus value.
        /// </summary>
        /// <param name="mediaActionStatus">Manager status code to convert</param>
        /// <returns>Card reader status code</returns>
        public static MediaActionStatus Convert(ManagerMediaActionStatus mediaActionStatus)
        {
            // Each case is spelled out rather than cast by number, so the mapping holds even if
            // the two enums number their members differently. A status added to either enum needs
            // a case here and in the reverse method, or it throws.
            switch (mediaActionStatus)
            {
                case ManagerMediaActionStatus.CommunicationError:
                    return MediaActionStatus.CommunicationError;
                case ManagerMediaActionStatus.ConfigurationError:
                    return MediaActionStatus.ConfigurationError;
                case ManagerMediaActionStatus.ExcessiveLength:
                    return MediaActionStatus.ExcessiveLength;
                case ManagerMediaActionStatus.MediaCardDataNotFound:
                    return MediaActionStatus.MediaCardDataNotFound;
                case ManagerMediaActionStatus.NoError:
                    return MediaActionStatus.NoError;
                case ManagerMediaActionStatus.SecurityError:
                    return MediaActionStatus.SecurityError;
                case ManagerMediaActionStatus.DataFormatInvalid:
                    return MediaActionStatus.DataFormatInvalid;
                default:
                     // Any value without a case, such as (ManagerMediaActionStatus)42, throws
                     // ArgumentException with the text "MediaActionStatus N°42 is not valid".
                     throw new ArgumentException("MediaActionStatus N°" + (int)mediaActionStatus + " is not valid");
            }
        }

        /// <summary>
        /// Works in the reverse direction, from contracts status to manager status; both switches
        /// must list the same seven statuses to stay symmetric.
        /// </summary>
        public static ManagerMediaActionStatus Convert(MediaActionStatus mediaActionStatus)
        {
            switch (mediaActionStatus)
            {
                case MediaActionStatus.CommunicationError:
                    return ManagerMediaActionStatus.CommunicationError;
                case MediaActionStatus.ConfigurationError:
                    return ManagerMediaActionStatus.ConfigurationError;
                case MediaActionStatus.ExcessiveLength:
                    return ManagerMediaActionStatus.ExcessiveLength;
                case MediaActionStatus.MediaCardDataNotFound:
                    return ManagerMediaActionStatus.MediaCardDataNotFound;
                case MediaActionStatus.NoError:
                    return ManagerMediaActionStatus.NoError;
                case MediaActionStatus.SecurityError:
                    return ManagerMediaActionStatus.SecurityError;
                case MediaActionStatus.DataFormatInvalid:
                    return ManagerMediaActionStatus.DataFormatInvalid;
                default:
                    throw new ArgumentException("MediaActionStatus N°" + (int)mediaActionStatus + " is not valid");
            }
        }
    }
}
