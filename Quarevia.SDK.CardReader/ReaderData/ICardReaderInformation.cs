using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.ReaderData {

    /// <summary>
    ///  Represents card reader information.
    /// </summary>
    public interface ICardReaderInformation {
        /// <summary>
        ///  Gets or sets card reader current configuration.
        /// </summary>
        ICardReaderConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets the firmware of the card reader as a String.
        /// </summary>
        string Firmware { get; set; }

        /// <summary>
        ///  Gets or sets the medias type supported by the card reader.
        /// </summary>
        IStringList MediasTypeSupported { get; set; }

        /// <summary>
        ///  Gets or sets additional information of the card reader.
        /// </summary>
        IParameterList Information { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
}
