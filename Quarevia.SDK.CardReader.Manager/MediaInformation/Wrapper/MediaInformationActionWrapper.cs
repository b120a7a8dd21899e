/*
 * Converts media information actions by name between ManagerMediaInformationAction and
 * MediaInformationAction, covering StructureList, FileSettings and StructureSettings in both
 * directions. MediaInformationRequestWrapper calls the matching overload on each request's Action,
 * so an unhandled value aborts the whole request conversion before the media information or
 * parameters are converted.
 */
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using System;

namespace Quarevia.SDK.CardReader.Manager.MediaInformation.Wrapper
{
    /// <summary>
    /// Media action wrapper.
    /// </summary>
    internal static class MediaInformationActionWrapper
    {
        /// <summary>
        /// Convert a each MediaInformationAction value.
        /// </summary>
        /// <param name="mediaInformationAction">a media action</param>
        /// <returns>A media action</returns>
        public static MediaInformationAction Convert(ManagerMediaInformationAction mediaInformationAction)
        {
            // Matching by case rather than casting keeps the mapping right even if the enums give
            // their members different numbers.
            switch (mediaInformationAction)
            {
                case ManagerMediaInformationAction.StructureList:
                    return MediaInformationAction.StructureList;
                case ManagerMediaInformationAction.FileSettings:
                    return MediaInformationAction.FileSettings;
                case ManagerMediaInformationAction.StructureSettings:
                    return MediaInformationAction.StructureSettings;
                default:
                    // Any other value, for example (ManagerMediaInformationAction)7, throws
                    // ArgumentException with "MediaInformationAction N°7 is not valid".
                    throw new ArgumentException("MediaInformationAction N°" + (int)mediaInformationAction + " is not valid");
            }
        }
        /// <summary>
        /// Convert a each MediaInformationAction value.
        /// </summary>
        /// <param name="mediaInformationAction">a media action</param>
        /// <returns>A manager media action</returns>
        public static ManagerMediaInformationAction Convert(MediaInformationAction mediaInformationAction)
        {
            // Works in the reverse direction and must list the same three actions as the method
            // above so that conversions round-trip.
            switch (mediaInformationAction)
            {
                case MediaInformationAction.StructureList:
                    return ManagerMediaInformationAction.StructureList;
                case MediaInformationAction.FileSettings:
                    return ManagerMediaInformationAction.FileSettings;
                case MediaInformationAction.StructureSettings:
                    return ManagerMediaInformationAction.StructureSettings;
                default:
                    throw new ArgumentException("MediaInformationAction N°" + (int)mediaInformationAction + " is not valid");
            }
        }
    }
}
