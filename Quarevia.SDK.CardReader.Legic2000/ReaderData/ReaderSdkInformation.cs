using Quarevia.SDK.CardReader.Commons.ReaderData;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.Commons.Utils;

namespace Quarevia.SDK.CardReader.Legic2000.ReaderData
{
	public class ReaderSdkInformation : IReaderSdkInformation
	{
		public const string ModelName = "Legic 2000";
		public string Model
		{
			get
			{
				return ModelName;
			}
		}


		public byte[] Picture
		{
			get {
				// The image is fetched anew on every access.
				return ResourcesManager.GetResources("ReaderData.Images.reader.png");
			}
		}

		public IStringList AccessTypeSupported
		{
			get
			{
				// A new list is built on each get, so callers may change it without affecting
				// later results.
				IStringList accessList = new StringList();
				accessList.Add("Serial");
				return accessList;
			}
		}
	}
}
