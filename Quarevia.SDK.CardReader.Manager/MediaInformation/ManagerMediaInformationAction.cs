namespace Quarevia.SDK.CardReader.Manager.MediaInformation
{
    /// <summary>
    /// Action available to read information from the media.
    /// </summary>
    public enum ManagerMediaInformationAction
    {

        /// <summary>
        /// Get the structure list from the media.
        /// </summary>
        StructureList = 1,
        /// <summary>
        /// Get the structure settings from the media.
        /// </summary>
        StructureSettings = 2,
        /// <summary>
        /// Get the file settings from the media.
        /// </summary>
        FileSettings = 3
    }
}
