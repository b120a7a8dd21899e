/*
 * Enumerations shared by media data and structure requests: the action to perform, the result
 * status of each item, the structure operations, and whether a media is in the reader.
 */
namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    public enum ManagerMediaAction
    {
        Read,
        Write
    }

    public enum ManagerMediaActionStatus
    {
        NoError,
        CommunicationError,
        MediaCardDataNotFound,
        SecurityError,
        ConfigurationError,
        ExcessiveLength,
        DataFormatInvalid
    }

    public enum ManagerMediaStructureAction
    {
        Add,
        Delete,
        Execute
    }

    public enum ManagerMediaState
    {
        NoMedia,
        MediaPresent
    }
}
