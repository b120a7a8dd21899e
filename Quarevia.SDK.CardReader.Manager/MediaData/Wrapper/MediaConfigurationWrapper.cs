using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaConfigurationWrapper
    {
        /// <summary>
        /// Convert a ManagerMediaConfiguration to an IMediaConfiguration
        /// </summary>
        /// <param name="mediaConfiguration">ManagerMediaConfiguration to convert</param>
        /// <returns>An IMediaConfiguration</returns>
        public static IMediaConfiguration Convert(ManagerMediaConfiguration mediaConfiguration)
        {
            // MediaTypeName is passed through unchanged. The constructor replaces a null converted
            // parameter list with an empty one, so the result always has Parameters.
            return new MediaConfiguration(
                mediaConfiguration.MediaTypeName,
                ParameterListWrapper.Convert(mediaConfiguration.Parameters));
        }
        /// <summary>
        /// Convert an IMediaConfiguration to a ManagerMediaConfiguration
        /// </summary>
        /// <param name="mediaConfiguration">IMediaConfiguration to convert</param>
        /// <returns>A ManagerMediaConfiguration</returns>
        public static ManagerMediaConfiguration Convert(IMediaConfiguration mediaConfiguration)
        {
            // A null mediaConfiguration throws NullReferenceException. The constructor replaces a
            // null converted parameter list with an empty one.
            return new ManagerMediaConfiguration(
                mediaConfiguration.MediaTypeName,
                ParameterListWrapper.Convert(mediaConfiguration.Parameters));
        }
    }
}
