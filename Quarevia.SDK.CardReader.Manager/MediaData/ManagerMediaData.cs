using Quarevia.SDK.CardReader.Manager.FormatData;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// A MediaData contains the Data of a structure wich can be read or writen on a media card.S
    /// </summary>
    public class ManagerMediaData
    {
        /// <summary>
        /// Structure Name
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Action to do.
        /// </summary>
        public ManagerMediaAction Action { get; set; }

        /// <summary>
        /// Format data
        /// </summary>
        public ManagerFormatData Format { get; set; }

        /// <summary>
        /// The structure value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The result of the action (MediaChipCardStatus).
        /// </summary>
        public ManagerMediaActionStatus Status { get; set; }

        /// <summary>
        /// Media type Data ordered as following:
        ///  - 1st file type data,
        ///  - n following file type data,
        /// </summary>
        public ManagerMediaTypeDataList MediaTypeDatas { get; set; }

        /// <summary>
        /// MediaData constructor
        /// </summary>
        /// <param name="name">Structure Name</param>
        /// <param name="action">Action to do</param>
        /// <param name="format">Format data</param>
        /// <param name="mediaTypeDatas">Media type Data ordered as following:
        /// 1st file type data,
        /// n following file type data</param>
        /// <param name="status">The result of the action (SDKMediaChipCardStatus)</param>
        /// <param name="value">The structure value</param>
        public ManagerMediaData(string name, ManagerMediaAction action,  ManagerFormatData format, ManagerMediaTypeDataList mediaTypeDatas, ManagerMediaActionStatus status, object value)
        {
            // No argument is checked or defaulted, so a null Format, MediaTypeDatas or Value is
            // kept as given. Value is an object here, while MediaData holds a byte array.
            Name = name;
            Action = action;
            Format = format;
            MediaTypeDatas = mediaTypeDatas;
            // Status is supplied by the caller; the constructor never sets a default result.
            Status = status;
            Value = value;
        }
    }
}
