using Quarevia.SDK.CardReader.MediaData;

namespace Quarevia.SDK.CardReader.ReaderData {

    /// <summary>
    ///  Represents a card reader configuration.
    /// </summary>
    public interface ICardReaderConfiguration {
        /// <summary>
        ///  Gets or sets the card reader model type.
        /// </summary>
        string ModelType { get; set; }

        /// <summary>
        ///  Gets or sets the port type (file, serial, USB, etc...).
        /// </summary>
        string PortType { get; set; }

        /// <summary>
        ///  Gets or sets the specific information to reach the card reader.
        /// </summary>
        IPortParameters PortParameters { get; set; }

        /// <summary>
        ///  Gets or sets the predefined Media configuration.
        /// </summary>
        IMediaConfigurationList MediasConfiguration { get; set; }

        /// <summary>
        ///  Gets or sets the card remove timeout, after this time CardPresent events will be ignored.
        /// </summary>
        int MediaRemoveTimeout { get; set; }

        /// <summary>
        ///  Gets or sets the logging service to be used for a card reader.
        /// </summary>
        ILoggingService LoggingService { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();

        /// <summary>
        ///  Returns a copy of the current object.
        /// </summary>
        ICardReaderConfiguration CopyTo();
    }

    /// <summary>
    ///  Represents a list of card reader configuration.
    /// </summary>
    public interface ICardReaderConfigurationList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        ICardReaderConfiguration this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a <see cref="ICardReaderConfiguration"/> to the list.
        /// </summary>
        void Add(ICardReaderConfiguration value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(ICardReaderConfiguration value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();

        /// <summary>
        ///  Returns a copy of the current object.
        /// </summary>
        ICardReaderConfigurationList CopyTo();
    }

    /// <summary>
    ///  Represents a communication port configuration.
    /// </summary>
    public interface IPortParameters {
        /// <summary>
        ///  Gets or sets the name of the communication port (COM1, ttyUSB0, Com3, PC/SC...).
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///  Gets or sets specific port information. Configured automatically by the
        ///  reader and should never be specified by the user.
        /// </summary>
        Quarevia.SDK.CardReader.Utils.IParameterList Parameters { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();

        /// <summary>
        ///  Returns a copy of the current object.
        /// </summary>
        IPortParameters CopyTo();
    }
}
