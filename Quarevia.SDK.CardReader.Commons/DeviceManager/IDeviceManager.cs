using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.DeviceManager
{
    /// <summary>
    /// Handle communication between the CardReaderDevice and the cardReader.
    /// </summary>
    public interface IDeviceManager
    {
        /// <summary>
        /// Initialize the device manager.
        /// </summary>
		/// <param name="readerConfiguration">Configuration specific for the readers of this manager.</param>
        void Init(IReaderDeviceConfiguration readerConfiguration);

        /// <summary>
        /// Connect to the reader
        /// </summary>
        void ReaderOpen();

        /// <summary>
        /// Disconnect from the reader
        /// </summary>
        void ReaderClose();

        /// <summary>
        /// Connect to a specific media.
        /// If already connected to a media, an exception should be raised
        /// </summary>
        /// <param name="uid">The media uid. If null, any will be accepted</param>
        /// <returns>The media info.</returns>
        IMediaInformation ReaderStartSession(string uid);

        /// <summary>
        /// Disconnect from the media
        /// </summary>
        void ReaderFinishSession();

        /// <summary>
        /// Read data from the media
        /// </summary>
        /// <param name="mediaDataToRead">The data to read</param>
        /// <returns>The read data</returns>
        IMediaData ReaderReadData(IMediaData mediaDataToRead);

        /// <summary>
        /// Write data to the media
        /// </summary>
        /// <param name="mediaDataToWrite">The data to write</param>
        /// <returns>The written data</returns>
        IMediaData ReaderWriteData(IMediaData mediaDataToWrite);

        /// <summary>
        /// Get the current reader information
        /// </summary>
        /// <returns>The reader information</returns>
        IReaderInformation GetReaderInformation();

        /// <summary>
        /// Get the sdk supported features of this reader.
        /// </summary>
        /// <returns>Informations on the sdk supported features.</returns>
        IReaderSdkInformation GetReaderSdkInformation();

        /// <summary>
        /// Update the structure a the structure is already present. If not, the structure is added.
        /// </summary>
        /// <param name="mediaStructure">The structure to add.</param>
        /// <returns>The updated structure</returns>
        IMediaStructure UpdateStructure(IMediaStructure mediaStructure);
		
		/// <summary>
		/// Get media information extended. This function may handle extended property function integrated inside the reader.
		/// </summary>
		/// <returns>The parameter list.</returns>
		IParameterList GetMediaInformationExtended(IMediaInformationRequest request);

		/// <summary>
		/// Add the given security media the the device manager.
		/// </summary>
		void AddSecurityMedia();
    }
}
