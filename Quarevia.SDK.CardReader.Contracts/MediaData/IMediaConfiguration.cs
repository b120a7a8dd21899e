namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    using CardReader.Contracts.Utils;

    /// <summary>
    /// Configuration of a media type
    /// </summary>
    public interface IMediaConfiguration
    {
        /// <summary>
        /// Name of the media type. The name defined what could be read or written.
        /// </summary>
        string MediaTypeName { get; set; }
        /// <summary>
        /// A set of parameters.
        /// These depend on the implementation of card reader.
        /// </summary>
        IParameterList Parameters { get; set; }
    }
}
