using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Manager.MediaData.Wrapper;
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.MediaInformation.Wrapper
{
    /// <summary>
    /// Media information request Wrapper
    /// </summary>
    internal static class MediaInformationRequestWrapper
    {
        /// <summary>
        /// Convert an IMediaInformationRequest to a ManagerMediaInformationRequest
        /// </summary>
        /// <param name="mediaInformationRequest">IMediaInformationRequest to convert</param>
        /// <returns>A ManagerMediaInformationRequest</returns>
        public static ManagerMediaInformationRequest Convert(IMediaInformationRequest mediaInformationRequest)
        {
            // Arguments are evaluated left to right, so an unmapped Action throws before the media
            // information or parameters are converted. A null request throws
            // NullReferenceException.
            return new ManagerMediaInformationRequest(
                MediaInformationActionWrapper.Convert(mediaInformationRequest.Action),
                MediaInformationWrapper.Convert(mediaInformationRequest.MediaInformation),
                ParameterListWrapper.Convert(mediaInformationRequest.Parameters));
        }
        /// <summary>
        /// Convert a ManagerMediaInformationRequest to a IMediaInformationRequest
        /// </summary>
        /// <param name="mediaInformationRequest">ManagerMediaInformationRequest to convert</param>
        /// <returns>A MediaInformationRequest</returns>
        public static IMediaInformationRequest Convert(ManagerMediaInformationRequest mediaInformationRequest)
        {
            // Same order as above: the action is converted first. The constructor replaces a null
            // converted parameter list with an empty one.
            return new MediaInformationRequest(
                MediaInformationActionWrapper.Convert(mediaInformationRequest.Action),
                MediaInformationWrapper.Convert(mediaInformationRequest.MediaInformation),
                ParameterListWrapper.Convert(mediaInformationRequest.Parameters));
        }
    }
}
