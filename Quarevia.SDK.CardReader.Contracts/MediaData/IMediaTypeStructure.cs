using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// Represent a media type structure.
    /// </summary>
    /// <remarks>
    /// Media data could be used or retrieved, depend on the action.
    /// </remarks>
    public interface IMediaTypeStructure
    {
        /// <summary>
        /// Name of the typed media structure
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Value of the typed media structure
        /// </summary>
        byte[] StructureData { get; set; }
        /// <summary>
        /// A set of parameters.
        /// These depend on the implementation of card reader.
        /// </summary>
        IParameterList Parameters { get; set; }
    }
}
