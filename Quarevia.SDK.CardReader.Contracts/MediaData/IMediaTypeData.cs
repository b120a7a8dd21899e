using Quarevia.SDK.CardReader.Contracts.Utils;
namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// Represent a media data.
    /// </summary>
    /// <remarks>
    /// Media data could be used or retrieved, depend on the action.
    /// </remarks>
    public interface IMediaTypeData
    {
        /// <summary>
        /// Name of the media type data
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Length of the media type data
        /// </summary>
        int Length { get; set; }
        /// <summary>
        /// A set of parameters.
        /// These depend on the implementation of card reader.
        /// </summary>
        IParameterList Parameters { get; set; }
    }
}
