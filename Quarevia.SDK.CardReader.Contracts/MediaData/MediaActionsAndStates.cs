/*
 * Enums for media operations: read or write actions on data, actions on structures, the result
 * status of each action, and whether a media is present.
 */
namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    public enum MediaAction
    {
        Read,
        Write
    }

    public enum MediaActionStatus
    {
        /// <summary>
        /// NoError has the value zero, so a status that was never set reads as NoError.
        /// </summary>
        NoError,
        CommunicationError,
        MediaCardDataNotFound,
        SecurityError,
        ConfigurationError,
        ExcessiveLength,
        DataFormatInvalid
    }

    public enum MediaStructureAction
    {
        Add,
        Delete,
        Execute
    }

    public enum MediaState
    {
        NoMedia,
        MediaPresent
    }
}
