namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// Represent a media data.
    /// </summary>
    /// <remarks>
    /// Media data could be used or retrieved, depend on the action.
    /// </remarks>
    public interface IMediaData
    {
        /// <summary>
        /// Name of the media data
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Action: Read or Write
        /// </summary>
        MediaAction Action { get; set; }
        /// <summary>
        /// Value of the media data
        /// </summary>
        byte[] Value { get; set; }
        /// <summary>
        /// Status on the action
        /// </summary>
        MediaActionStatus Status { get; set; }
        /// <summary>
        /// A list of typed media data.
        /// </summary>
        IMediaTypeDataList MediaTypeDatas { get; set; }
    }
}
