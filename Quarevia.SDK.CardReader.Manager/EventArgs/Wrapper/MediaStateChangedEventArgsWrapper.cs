/*
 * Converts a device media state change into Manager event arguments. MediaStateWrapper maps the
 * state, and MediaInformationWrapper, the same converter used for plain media information events,
 * maps the accompanying media information.
 */
using Quarevia.SDK.CardReader.Manager.MediaData.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper
{
    internal static class MediaStateChangedEventArgsWrapper
    {
        public static ManagerMediaStateChangedEventArgs Convert(Contracts.EventArgs.MediaStateChangedEventArgs args)
        {
            return new ManagerMediaStateChangedEventArgs
            {
                MediaState = MediaStateWrapper.Convert(args.MediaState),
                MediaInformation = MediaInformationWrapper.Convert(args.MediaInformation)
            };
        }
    }
}
