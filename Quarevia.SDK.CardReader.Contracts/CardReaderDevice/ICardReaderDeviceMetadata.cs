namespace Quarevia.SDK.CardReader.Contracts.CardReaderDevice
{
    /// <summary>
    ///     Represent the metadata for a CardReaderDevice
    /// </summary>
    public interface ICardReaderDeviceMetadata
    {
        /// <summary>
        ///     Name of the CardReaderDevice
        /// </summary>
        string Name { get; }
    }
}
