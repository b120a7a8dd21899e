using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    /// <summary>
    /// Both directions convert item by item into new lists, so the result never shares its list
    /// object with the input.
    /// </summary>
    internal static class MediaConfigurationListWrapper
    {
        /// <summary>
        /// Convert a ManagerMediaConfigurationList to an IMediaConfigurationList
        /// </summary>
        /// <param name="mediasConfiguration">ManagerMediaConfigurationList to convert</param>
        /// <returns>An IMediaConfigurationList</returns>
        public static IMediaConfigurationList Convert(ManagerMediaConfigurationList mediasConfiguration)
        {
            // Order is preserved, and an empty input gives an empty list. A null input throws at
            // Count. A null item throws inside MediaConfigurationWrapper.Convert.
            var result = new MediaConfigurationList();
            for (int i = 0; i < mediasConfiguration.Count; i++)
            {
                result.Add(MediaConfigurationWrapper.Convert(mediasConfiguration[i]));
            }
            return result;
        }
        /// <summary>
        /// Convert an IMediaConfigurationList to a ManagerMediaConfigurationList
        /// </summary>
        /// <param name="mediasConfiguration">IMediaConfigurationList to convert</param>
        /// <returns>A ManagerMediaConfigurationList</returns>
        public static ManagerMediaConfigurationList Convert(IMediaConfigurationList mediasConfiguration)
        {
            // Same rules in reverse: order is kept, empty gives empty, and a null input or null
            // item throws NullReferenceException.
            var result = new ManagerMediaConfigurationList();
            for (int i = 0; i < mediasConfiguration.Count; i++)
            {
                result.Add(MediaConfigurationWrapper.Convert(mediasConfiguration[i]));
            }
            return result;
        }
    }
}
