using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// A MediaData contains the Data of a structure wich can be read or writen on a media card.S
    /// </summary>
    internal class MediaData : IMediaData
    {
        //Structure Name
        public string Name { get; set; }
        // Action to do.
        public MediaAction Action { get; set; }
        // The structure value
        public byte[] Value { get; set; }
        // The result of the action (MediaChipCardStatus).
        public MediaActionStatus Status { get; set; }

        /// <summary>
        /// Media type Data ordered as following:
        ///  - 1st file type data,
        ///  - n following file type data,
        /// </summary>
        public IMediaTypeDataList MediaTypeDatas { get; set; }

        // Content initialiser
        public MediaData(string name, MediaAction action, IMediaTypeDataList mediaTypeDatas, MediaActionStatus status, byte[] value)
        {
            // Value is raw bytes, kept by reference, while ManagerMediaData holds an object. No
            // argument is checked or defaulted.
            Name = name;
            Action = action;
            MediaTypeDatas = mediaTypeDatas;
            Status = status;
            Value = value;
        }
    }
}
