using Quarevia.SDK.CardReader.Commons.MediaInformation;
using Quarevia.SDK.CardReader.Commons.MediaInformation.MediaInformationStructures;
using Quarevia.SDK.CardReader.Commons.MediaInformation.MediaInformationStructures.Factories;
using Quarevia.SDK.CardReader.Contracts.MediaInformation.Factories;
using Quarevia.SDK.Commons.Utils;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;

namespace Quarevia.SDK.CardReader.Generic.MediaInformation
{
	public class MediaInformationStructureSettingsLegic
	{
		public const string SegmentNumberName = "Segment";
		public const string SegmentLengthName = "SegmentLength";
		public const string TypeName = "Type";
		public const string OleName = "OrganizationLevelEnable";
		public const string FlName = "FunctionLevel";
		public const string DataLengthName = "DataLength";
		public const string WrpName = "WriteReadProtection";
		public const string WrcName = "WriteReadConditional";
		public const string OlName = "OrganizationLevel";
		public const string RdName = "ReadDisable";
		public const string StampName = "Stamp";
	}
}
