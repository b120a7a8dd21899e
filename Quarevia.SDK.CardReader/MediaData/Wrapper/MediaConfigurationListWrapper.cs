/*
 * Converts lists of media configurations between the SDK and manager list types, converting each
 * element through MediaConfigurationWrapper. Count and order are kept, so element i of the result
 * comes from element i of the input.
 */
using ManagerMediaData = Quarevia.SDK.CardReader.Manager.MediaData;

namespace Quarevia.SDK.CardReader.MediaData.Wrapper
{
	internal static class MediaConfigurationListWrapper
	{

		public static IMediaConfigurationList Convert(ManagerMediaData.ManagerMediaConfigurationList mediasConfiguration)
		{
			// An explicitly empty array makes the params constructor add nothing; elements are
			// then appended in index order.
			var list = new MediaConfigurationList(new IMediaConfiguration[0]);
			for (int i = 0; i < mediasConfiguration.Count; i++)
			{
				list.Add(MediaConfigurationWrapper.Convert(mediasConfiguration[i]));
			}
			return list;
		}

		/// <summary>
		/// MediaInformationWrapper calls this for IMediaInformation.MediaConfigurations.
		/// </summary>
		public static ManagerMediaData.ManagerMediaConfigurationList Convert(IMediaConfigurationList mediasConfiguration)
		{
			var list = new ManagerMediaData.ManagerMediaConfigurationList();
			for (int i = 0; i < mediasConfiguration.Count; i++)
			{
				list.Add(MediaConfigurationWrapper.Convert(mediasConfiguration[i]));
			}
			return list;
		}
	}
}
