namespace Quarevia.SDK.CardReader.ReaderData {

    /// <summary>
    ///  Represents a card reader SDK information.
    /// </summary>
    public interface ICardReaderSdkInformation {
        /// <summary>
        ///  Gets or sets a value containing the model number of the reader.
        /// </summary>
        string Model { get; set; }

        /// <summary>
        ///  Gets or sets the picture of the reader.
        /// </summary>
        byte[] Picture { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
}
