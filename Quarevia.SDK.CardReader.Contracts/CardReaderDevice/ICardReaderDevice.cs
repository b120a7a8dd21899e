using System;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.ReaderState;

namespace Quarevia.SDK.CardReader.Contracts.CardReaderDevice
{
    /// <summary>
    ///     Think of it as the connection to a CardReader device.
    /// </summary>
    /// <remarks>
    ///     Only one CardReaderDevice connection is active at a given time.
    ///     When you have finished with a CardReaderDevice, disconnect from it by calling close.
    /// </remarks>
    public interface ICardReaderDevice
    {
		/// <summary>
		/// Every operation returns nothing. Completion comes through callback and failure through
		/// exceptionCallback.
		/// </summary>
		void Init(IReaderDeviceConfiguration configuration, EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		void Open(EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		void Close(EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		void GetMediaInformation(EventArgs.MediaInformationEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		void GetMediaInformationExtended(IMediaInformationRequest request, EventArgs.MediaInformationExtendedEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		void UpdateMedia(MediaData.IMediaInformation mediaInformation, MediaData.IMediaDataList mediasData, MediaData.IMediaStructureList mediaStructures, EventArgs.UpdateMediaEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		void AddSecurityMedia(MediaData.IMediaInformation mediaInformation, EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

		/// <summary>
		/// ReaderState and the three events expose the reader's state without issuing a call.
		/// </summary>
		void GetReaderInformation(EventArgs.ReaderInformationEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback);

        /// <summary>
        ///     Get information about the SDK of the card reader device.
        /// </summary>
        IReaderSdkInformation SdkInformation { get; }
        /// <summary>
        ///     Get current state of the card reader device.
        /// </summary>
        IReaderState ReaderState { get; }
        /// <summary>
        ///     Event triggered when the media state changed on the card reader
        /// </summary>
        event EventArgs.MediaStateChangedEventHandler MediaStateChanged;
        /// <summary>
        ///     Event triggered when the state changed on the card reader
        /// </summary>
        event EventArgs.StateChangedEventHandler ReaderStateChanged;
        /// <summary>
        ///     Event triggered when the type state changed on the card reader
        /// </summary>
        event EventArgs.TypeOfStateChangedEventHandler ReaderTypeOfStateChanged;
    }
}
