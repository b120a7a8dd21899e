namespace Quarevia.SDK.CardReader.Contracts.MediaInformation
{
    using CardReader.Contracts.MediaData;
    using CardReader.Contracts.Utils;

    /// <summary>
    /// Represent a request for media information.
    /// </summary>
    public interface IMediaInformationRequest
    {
        /// <summary>
        /// Type of information requested 
        /// </summary>
        MediaInformationAction Action { get; set; }
        /// <summary>
        /// Media information for the request
        /// </summary>
        IMediaInformation MediaInformation { get; set; }
        /// <summary>
        /// A set of parameters.
        /// These depend on the implementation of card reader.
        /// </summary>
        IParameterList Parameters { get; set; }
    }

    /// <summary>
    /// Values start at 1, so zero, the default of an unset Action, matches no member; keep these
    /// explicit numbers when adding or reordering members.
    /// </summary>
    public enum MediaInformationAction
    {
        StructureList = 1,
        StructureSettings = 2,
        FileSettings = 3
    }
}
