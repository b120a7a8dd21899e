using Quarevia.SDK.CardReader.Manager.MediaData;
using Quarevia.SDK.CardReader.Manager.MediaData.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper
{
    internal static class UpdateMediaEventArgsWrapper
    {
        /// <summary>
        /// Converts the device answer; the media data get back the formats of the requested <paramref name="mediasData"/>.
        /// </summary>
        public static ManagerUpdateMediaEventArgs Convert(Contracts.EventArgs.UpdateMediaEventArgs args, ManagerMediaDataList mediasData)
        {
            // The three parts are converted independently, and only the media data use the
            // requested list. args must not be null.
            return new ManagerUpdateMediaEventArgs
            {
                MediaInformation = MediaInformationWrapper.Convert(args.MediaInformation),
                MediaDatas = MediaDataListWrapper.Convert(args.MediaDatas, mediasData),
                MediaStructures = MediaStructureListWrapper.Convert(args.MediaStructures)
            };
        }
    }
}
