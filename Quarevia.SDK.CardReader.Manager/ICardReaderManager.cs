/*
 * Public contract of the card reader manager: Init receives a list of reader configurations, and
 * the other operations work on the reader it settles on. Operations return nothing. Results go to
 * a typed success callback and failures to a separate exception callback that carries the
 * Exception, while media and reader state changes arrive through the three events.
 */
using System;
using Quarevia.SDK.CardReader.Manager.EventArgs;
using Quarevia.SDK.CardReader.Manager.MediaData;
using Quarevia.SDK.CardReader.Manager.MediaInformation;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.Manager
{
    /// <summary>
    /// Card reader manager: detects which of the configured reader models answers and passes the commands on to it.
    /// </summary>
    public interface ICardReaderManager
    {
        ManagerReaderState ReaderState { get; }
        ManagerReaderConfiguration ReaderConfiguration { get; }
        ManagerReaderSdkInformation SdkInformation { get; }

        void Init(ManagerReaderConfigurationList readerConfigurations, EventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        void Open(EventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        void Close(EventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        void GetMediaInformation(ManagerMediaInformationEventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        void GetMediaInformationExtended(ManagerMediaInformationRequest request, ManagerMediaInformationExtendedEventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        /// <summary>
        /// The callback receives ManagerUpdateMediaEventArgs with the media information and the
        /// resulting data and structure lists.
        /// </summary>
        void UpdateMedia(ManagerMediaInformation mediaInformation, ManagerMediaDataList mediasData, ManagerMediaStructureList mediaStructures, ManagerUpdateMediaEventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        /// <summary>
        /// The Mifare device manager rejects security media with NotSupportedException.
        /// </summary>
        void AddSecurityMedia(ManagerMediaInformation mediaInformation, EventHandler callback, ManagerExceptionEventHandler exceptionCallback);
        void GetReaderInformation(ManagerReaderInformationEventHandler callback, ManagerExceptionEventHandler exceptionCallback);

        event ManagerMediaStateChangedEventHandler MediaStateChanged;
        /// <summary>
        /// ReaderStateChanged and ReaderTypeOfStateChanged both deliver a ManagerReaderState,
        /// through separate argument classes.
        /// </summary>
        event ManagerStateChangedEventHandler ReaderStateChanged;
        event ManagerTypeOfStateChangedEventHandler ReaderTypeOfStateChanged;
    }
}
