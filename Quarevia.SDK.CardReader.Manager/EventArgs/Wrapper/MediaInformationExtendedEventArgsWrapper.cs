/*
 * Converts the device's extended media information answer into Manager event arguments. The
 * request goes through MediaInformationRequestWrapper and the returned data through
 * ParameterListWrapper, so the caller sees only Manager types.
 */
using Quarevia.SDK.CardReader.Manager.MediaInformation.Wrapper;
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper
{
    internal static class MediaInformationExtendedEventArgsWrapper
    {
        public static ManagerMediaInformationExtendedEventArgs Convert(Contracts.EventArgs.MediaInformationExtendedEventArgs args)
        {
            return new ManagerMediaInformationExtendedEventArgs
            {
                Request = MediaInformationRequestWrapper.Convert(args.Request),
                Data = ParameterListWrapper.Convert(args.Data)
            };
        }
    }
}
