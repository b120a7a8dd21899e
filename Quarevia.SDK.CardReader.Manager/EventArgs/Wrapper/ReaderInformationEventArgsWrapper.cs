/*
 * Converts device reader information into Manager event arguments. It also takes the Manager
 * reader configuration, which it hands to ReaderInformationWrapper together with the device data.
 */
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Manager.ReaderData.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper
{
    internal static class ReaderInformationEventArgsWrapper
    {
        public static ManagerReaderInformationEventArgs Convert(Contracts.EventArgs.ReaderInformationEventArgs args, ManagerReaderConfiguration configuration)
        {
            return new ManagerReaderInformationEventArgs { ReaderInformation = ReaderInformationWrapper.Convert(args.ReaderInformation, configuration) };
        }
    }
}
