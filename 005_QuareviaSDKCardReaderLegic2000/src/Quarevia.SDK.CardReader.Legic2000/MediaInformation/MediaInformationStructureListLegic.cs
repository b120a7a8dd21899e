using Quarevia.SDK.CardReader.Commons.MediaInformation;
using Quarevia.SDK.CardReader.Commons.MediaInformation.MediaInformationStructures;
using Quarevia.SDK.CardReader.Commons.MediaInformation.MediaInformationStructures.Factories;
using Quarevia.SDK.CardReader.Contracts.MediaInformation.Factories;
using Quarevia.SDK.Commons.Utils;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;

namespace Quarevia.SDK.CardReader.Generic.MediaInformation
{
	public class MediaInformationStructureListLegic
	{
		public const string SegmentNumberName = "Segment";
	}
}
