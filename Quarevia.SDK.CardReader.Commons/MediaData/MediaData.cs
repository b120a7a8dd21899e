/*
 * Carries one named media data item: its action, raw byte value, resulting status and per-type
 * data list, which the constructor starts as an empty MediaTypeDataList.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public class MediaData : IMediaData
    {
        public MediaData()
        {
            MediaTypeDatas = new MediaTypeDataList();
        }

        public string Name { get; set; }

        public MediaAction Action { get; set; }

        public byte[] Value { get; set; }

        public MediaActionStatus Status { get; set; }

        public IMediaTypeDataList MediaTypeDatas { get; set; }
    }
}
