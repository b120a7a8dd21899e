using Quarevia.SDK.CardReader.EventArgs;
using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.MediaInformation;
using Quarevia.SDK.CardReader.ReaderData;
using Quarevia.SDK.CardReader.ReaderState;

namespace Quarevia.SDK.CardReader {

    /// <summary>
    ///  Provides all card reader commands. 
    /// </summary>
    public interface ICardReader {
        /// <summary>
        ///  Initializes the card reader with a specified configuration. 
        /// </summary>
        /// <param name="configuration">Configuration data to communicate with a card reader.</param>
        /// <param name="callback">Occurs when reader is initialized.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the reader from being initialized.</param>
        void Init(ICardReaderConfiguration configuration, System.EventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Initializes the card reader with a list of specified configurations. 
        /// </summary>
        /// <param name="configurations">A list of configuration data to communicate with a card reader.</param>
        /// <param name="callback">Occurs when reader is initialized.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the reader from being initialized.</param>
        void Init(ICardReaderConfigurationList configurations, System.EventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Begins opening the card reader. 
        /// </summary>
        /// <param name="callback">Occurs when the card reader is opened.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the reader from opening.</param>
        void Open(System.EventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Begins closing the card reader. 
        /// </summary>
        /// <param name="callback">Occurs when the card reader is closed.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the reader from closing.</param>
        void Close(System.EventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Returns information about the card medium that is in the card reader. 
        /// </summary>
        /// <param name="callback">Occurs when the Uid contactless of the card is read.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the information from being read.</param>
        void GetMediaInformation(Quarevia.SDK.CardReader.EventArgs.MediaInformationEventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Returns extended information about the card medium that is in the card reader. 
        /// </summary>
        /// <param name="request">Custom request to read specific information from the card medium.</param>
        /// <param name="callback">Occurs when the Uid contactless of the card is read.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the information from being read.</param>
        void GetMediaInformationExtended(IMediaInformationRequest request, Quarevia.SDK.CardReader.EventArgs.MediaInformationExtendedEventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Begins reading/writing data from a card medium that is in the card reader. 
        /// </summary>
        /// <param name="mediaInformation">Information about the card medium.</param>
        /// <param name="mediasData">Data to be read/written on the card medium.</param>
        /// <param name="callback">Occurs when the information is read or written to the card medium.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the information from being read or written.</param>
        void ReadWriteMediaData(IMediaInformation mediaInformation, IMediaDataList mediasData, Quarevia.SDK.CardReader.EventArgs.ReadWriteMediaDataEventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Begins adding, removing or executing the structures of a card medium that is in the card reader.
        /// </summary>
        /// <param name="mediaInformation">Information about the card medium.</param>
        /// <param name="mediasData">If not null, contains data that will be turned into the specified structure to update on the card medium.</param>
        /// <param name="mediaStructures">Data structures to manage on the card medium.</param>
        /// <param name="callback">Occurs when the requested structures are added, removed or executed onto the card medium.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the requested structures from being managed on the card medium.</param>
        void UpdateMedia(IMediaInformation mediaInformation, IMediaDataList mediasData, IMediaStructureList mediaStructures, Quarevia.SDK.CardReader.EventArgs.UpdateMediaEventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        /// Starts adding a new security media to the card reader.
        /// </summary>
        /// <param name="mediaInformation">Information about the card medium.</param>
        /// <param name="callback">Occurs after the security media is commissioned.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the addition of a new security media.</param>
        void AddSecurityMedia(IMediaInformation mediaInformation, System.EventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Retrieve selected information from the reader.
        /// </summary>
        /// <param name="callback">Occurs when the reader information has been retrieved.</param>
        /// <param name="exceptionCallback">Occurs when an error prevents the reader information from being retrieved.</param>
        void GetReaderInformation(Quarevia.SDK.CardReader.EventArgs.CardReaderInformationEventHandler callback, Quarevia.SDK.CardReader.EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///  Gets the card reader configuration.
        /// </summary>
        ICardReaderConfiguration ReaderConfiguration { get; }

        /// <summary>
        ///  Gets the current state of the card reader.
        /// </summary>
        IReaderState ReaderState { get; }

        /// <summary>
        ///  Gets the Sdk information.
        /// </summary>
        ICardReaderSdkInformation SdkInformation { get; }

        /// <summary>
        ///  Occurs when the card reader state changes and the reader is actively processing a command.
        /// </summary>
        event MediaStateChangedEventHandler MediaStateChanged;

        /// <summary>
        ///  Occurs when the card reader state changes.
        /// </summary>
        event StateChangedEventHandler ReaderStateChanged;

        /// <summary>
        ///  Occurs when the card reader type of state changes.
        /// </summary>
        event TypeOfStateChangedEventHandler ReaderTypeOfStateChanged;
    }
}
