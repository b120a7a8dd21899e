/*
 * Converts the device's media information event arguments to the Manager's by running the
 * contained media information through MediaInformationWrapper.
 */
using Quarevia.SDK.CardReader.Manager.MediaData.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper
{
    internal static class MediaInformationEventArgsWrapper
    {
        public static ManagerMediaInformationEventArgs Convert(Contracts.EventArgs.MediaInformationEventArgs args)
        {
            return new ManagerMediaInformationEventArgs { MediaInformation = MediaInformationWrapper.Convert(args.MediaInformation) };
        }
    }
}
