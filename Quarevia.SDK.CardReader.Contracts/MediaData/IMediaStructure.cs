namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// Represent a media structure
    /// </summary>
    /// <remarks>
    /// Media structure are organised in a tree structure
    /// A structure is made of one or more typed media structure
    /// </remarks>
    public interface IMediaStructure
    {
        /// <summary>
        /// Name of the media structure
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Action: Add, Delete or Execute
        /// </summary>
        MediaStructureAction Action { get; set; }
        /// <summary>
        /// Status on the action
        /// </summary>
        MediaActionStatus Status { get; set; }
        /// <summary>
        /// A list of typed media data.
        /// </summary>
        IMediaTypeStructureList MediaTypeStructures { get; set; }
    }
}
