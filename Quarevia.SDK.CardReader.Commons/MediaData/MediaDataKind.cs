/*
 * Distinguishes segment data (0) from a plain uid (1) and a uid with checksum (2).
 */
namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public enum MediaDataKind
    {
        SegmentData = 0,
        Uid = 1,
        UidWithChecksum = 2,
    }
}
