/*
 * Converts media actions between ManagerMediaAction and MediaAction, mapping Read to Read and
 * Write to Write in each direction and rejecting every other value.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using System;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    /// <summary>
    /// Media action wrapper.
    /// </summary>
    internal static class MediaActionWrapper
    {
        /// <summary>
        /// Convert each MediaAction value.
        /// </summary>
        /// <param name="mediaAction">Manager media action code to convert</param>
        /// <returns>Card reader media action code</returns>
        public static MediaAction Convert(ManagerMediaAction mediaAction)
        {
            switch (mediaAction)
            {
                case ManagerMediaAction.Read:
                    return MediaAction.Read;
                case ManagerMediaAction.Write:
                    return MediaAction.Write;
                default:
                    // An unhandled value such as (ManagerMediaAction)5 throws ArgumentException
                    // reading "MediaAction N°5 is not valid"; a new action needs a case in both
                    // methods.
                    throw new ArgumentException("MediaAction N°" + (int)mediaAction + " is not valid");
            }
        }
        /// <summary>
        /// Mirrors the method above, from the contracts action back to the manager action.
        /// </summary>
        public static ManagerMediaAction Convert(MediaAction mediaAction)
        {
            switch (mediaAction)
            {
                case MediaAction.Read:
                    return ManagerMediaAction.Read;
                case MediaAction.Write:
                    return ManagerMediaAction.Write;
                default:
                    throw new ArgumentException("MediaAction N°" + (int)mediaAction + " is not valid");
            }
        }
    }
}
