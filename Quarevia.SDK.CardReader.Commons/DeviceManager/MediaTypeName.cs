/*
 * Holds string constants naming four media types, so code can compare media type names against one
 * shared spelling instead of repeating literals.
 */
namespace Quarevia.SDK.CardReader.Commons.DeviceManager
{
    public static class MediaTypeName
    {
        public const string MifareDesfire = "MifareDesfire";
        public const string MifareClassic = "MifareClassic";
        public const string LegicPrime = "LegicPrime";
        public const string LegicAdvant = "LegicAdvant";
    }
}
