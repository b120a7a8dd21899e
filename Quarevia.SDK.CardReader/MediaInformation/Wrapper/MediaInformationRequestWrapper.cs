/*
 * Converts a media information request between the SDK and SDK Manager forms by rebuilding it from
 * its three parts, each translated by its own wrapper. A new object is returned and the input is
 * left unchanged.
 */
using System;
using Quarevia.SDK.CardReader.Manager.MediaInformation;
using Quarevia.SDK.CardReader.MediaData.Wrapper;
using Quarevia.SDK.CardReader.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.MediaInformation.Wrapper
{
    /// <summary>
    /// Wrapper class for MediaInformationRequest
    /// </summary>
    static class MediaInformationRequestWrapper
    {
        /// <summary>
        /// Converts IMediaInformationRequest (SDK) to ManagerMediaInformationRequest (SDK Manager) 
        /// </summary>
        public static ManagerMediaInformationRequest Convert(IMediaInformationRequest mediaInformationRequest)
        {
            // Arguments are evaluated left to right, so an unknown action throws ArgumentException
            // before the media information and parameters are converted. A null request throws
            // NullReferenceException.
            return new ManagerMediaInformationRequest(MediaInformationActionWrapper.Convert(mediaInformationRequest.Action), 
                MediaInformationWrapper.Convert(mediaInformationRequest.MediaInformation), ParameterListWrapper.Convert(mediaInformationRequest.Parameters));
        }

        /// <summary>
        /// Converts ManagerMediaInformationRequest (SDK Manager) to IMediaInformationRequest (SDK) 
        /// </summary>
        public static IMediaInformationRequest Convert(ManagerMediaInformationRequest mediaInformationRequest)
        {
            // ParameterListWrapper returns a new list here, so the result never shares its
            // parameters with the Manager request.
            return new MediaInformationRequest(MediaInformationActionWrapper.Convert(mediaInformationRequest.Action), MediaInformationWrapper.Convert(mediaInformationRequest.MediaInformation), ParameterListWrapper.Convert(mediaInformationRequest.Parameters));
        }
    }
}
