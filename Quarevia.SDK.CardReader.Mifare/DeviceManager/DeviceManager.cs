using System;
using System.Threading;
using Quarevia.SDK.CardReader.Commons.DeviceManager;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.ReaderData;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Access.MediaAccess;
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire;

namespace Quarevia.SDK.CardReader.Mifare.DeviceManager
{
    /// <summary>
    /// Class manager of the NFC Mifare card reader: a Mifare DESFire card is present between the
    /// <c>MediaAdded</c> and <c>MediaRemoved</c> of the media access reader, its commands go through the connection
    /// </summary>
    public class DeviceManager : IDeviceManager
    {
        #region Members
        /// <summary>
        /// Only media configurations with this MediaTypeName are tried when a session starts. It is
        /// also the one supported type and the session marker.
        /// </summary>
        private const string MediaTypeDesfire = "MifareDesfire";
        /// <summary>
        /// Milliseconds ReaderStartSession waits for a media to enter the field.
        /// </summary>
        private const int SearchTimeout = 250;

        private readonly IDesfireCommand _desfireCommand;
        /// <summary>
        /// Guards _mediaAccess. MediaAdded also pulses it to wake a waiting ReaderStartSession.
        /// </summary>
        private readonly object _mediaLock = new object();
        private IReaderDeviceConfiguration _mediaReaderConfiguration;
        private IMediaAccessReader _mediaAccessReader;
        private IMediaAccess _mediaAccess;
        /// <summary>
        /// Set only by ReaderStartSession and cleared only by Disconnect; Transmit reads it into a
        /// local.
        /// </summary>
        private IMediaAccessConnection _connection;
        private bool _opened;
        /// <summary>
        /// Stays empty until some configuration authenticates. Read, write, structure and extended
        /// commands act only when it equals MediaTypeDesfire.
        /// </summary>
        private string _sessionMediaType = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// Instance a new object card reader Mifare
        /// </summary>
        /// <param name="desfireCommand">The object to manage mifare desfire command</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="desfireCommand"/> is null</exception>
        public DeviceManager(IDesfireCommand desfireCommand)
        {
            if (desfireCommand == null)
                throw new ArgumentNullException("desfireCommand");
            this._desfireCommand = desfireCommand;
        }
        #endregion

        #region IDeviceManager Members
        /// <summary>
        /// Init with specified configuration
        /// </summary>
        /// <param name="readerDeviceConfiguration">the object reader configuration</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="readerDeviceConfiguration"/> is null</exception>
        /// <exception cref="T:System.ArgumentException"><c>Access</c> or <c>MediasConfiguration</c> from <paramref name="readerDeviceConfiguration"/> are not valid</exception>
        public void Init(IReaderDeviceConfiguration readerDeviceConfiguration)
        {
            if (readerDeviceConfiguration == null)
                throw new ArgumentNullException("readerConfiguration");

            var mediaAccessReader = readerDeviceConfiguration.Access as IMediaAccessReader;
            if (mediaAccessReader == null)
                throw new ArgumentException("No valid reader access configuration");

            if (readerDeviceConfiguration.MediasConfiguration == null)
                throw new ArgumentException("No valid medias configuration");

            this._mediaReaderConfiguration = readerDeviceConfiguration;
            // Every DESFire command exchanges bytes through Transmit, and so through the current
            // _connection.
            this._desfireCommand.CommunicateCommand = new CommunicateWithMedia(this.Transmit);

            // Initialize runs only when the access reader changes, so a repeated Init with the
            // same reader does not register MediaAdded and MediaRemoved twice.
            if (this._mediaAccessReader != mediaAccessReader)
            {
                this._mediaAccessReader = mediaAccessReader;
                mediaAccessReader.Initialize(this.MediaAdded, this.MediaRemoved);
            }
        }

        /// <summary>
        /// Open session with reader
        /// </summary>
        /// <exception cref="T:System.NullReferenceException">The reader is not initialized</exception>
        public void ReaderOpen()
        {
            if (this._mediaAccessReader == null)
                throw new NullReferenceException();

            // Opening only sets the flag; the card connection is made in ReaderStartSession.
            this._opened = true;
        }

        /// <summary>
        /// Close session with reader
        /// </summary>
        /// <exception cref="T:System.NullReferenceException">The reader is not initialized</exception>
        public void ReaderClose()
        {
            if (this._mediaAccessReader == null)
                throw new NullReferenceException();

            // The flag drops first, then any card connection is closed.
            this._opened = false;
            this.Disconnect();
        }

        /// <summary>
        /// Connects to the card in the field and authenticates it with the Mifare DESFire configurations.
        /// </summary>
        /// <param name="uid">Read only the media specified</param>
        /// <returns>Found media</returns>
        /// <exception cref="T:Quarevia.SDK.CardReader.Contracts.Exceptions.PortIsClosedException">The reader is not open</exception>
        public IMediaInformation ReaderStartSession(string uid)
        {
            if (this._mediaAccessReader == null)
                throw new NullReferenceException();
            if (!this._opened)
                throw new PortIsClosedException();

            // Clearing the session and the previous connection first means a failed search leaves
            // no session, so later reads and writes return MediaCardDataNotFound.
            this._sessionMediaType = string.Empty;
            this.Disconnect();

            string serialNumber;
            // After a successful Wait, MediaRemoved may run before the lock is taken back, hence
            // the second null check. Connect also runs under the lock, so the media cannot be
            // cleared between that check and Connect.
            lock (this._mediaLock)
            {
                // like the LEGIC readers' transponder search, wait a while for a media to enter the field
                if (this._mediaAccess == null && (!Monitor.Wait(this._mediaLock, SearchTimeout) || this._mediaAccess == null))
                    return new MediaInformation(string.Empty, string.Empty, false, null, null);
                try
                {
                    this._connection = this._mediaAccess.Connect();
                    // Without a UID the result is an unauthenticated media, and _sessionMediaType
                    // stays empty.
                    if (!this._connection.GetStandardUid(out serialNumber))
                        return new MediaInformation(string.Empty, string.Empty, false, null, null);
                }
                catch (Exception)
                {
                    // the media left the field
                    this.Disconnect();
                    return new MediaInformation(string.Empty, string.Empty, false, null, null);
                }
            }

            // Authentication runs outside the lock, so MediaAdded and MediaRemoved are not blocked
            // during card exchanges.
            bool authenticated = false;
            var mediaConfiguration = new MediaConfigurationList(new IMediaConfiguration[] { });
            var applicationList = new StringList();
            // Every DESFire configuration is tried, without stopping at the first success. Each
            // one that passes is added to mediaConfiguration.
            for (int i = 0; i < this._mediaReaderConfiguration.MediasConfiguration.Count; i++)
            {
                if (this._mediaReaderConfiguration.MediasConfiguration[i].MediaTypeName != MediaTypeDesfire)
                    continue;

                // serialNumber goes by ref. VerifyUid runs only after a successful authentication
                // and compares the UID that call left.
                if (this._desfireCommand.AuthenticationAnUid(this._mediaReaderConfiguration.MediasConfiguration[i].Parameters, ref serialNumber, applicationList) &&
                    VerifyUid(uid, serialNumber))
                {
                    this._sessionMediaType = MediaTypeDesfire;
                    authenticated = true;
                    mediaConfiguration.Add(this._mediaReaderConfiguration.MediasConfiguration[i]);
                }
            }

            // The media type is MediaTypeDesfire even when no configuration authenticated;
            // authenticated tells the two cases apart.
            return new MediaInformation(serialNumber, MediaTypeDesfire, authenticated, null, mediaConfiguration);
        }

        private static bool VerifyUid(string wantedUid, string uid)
        {
            // A null or empty wanted UID accepts any card. Otherwise the match is exact and
            // case-sensitive: "04A1" does not match "04a1".
            return wantedUid == null || wantedUid.Length == 0 || wantedUid == uid;
        }

        /// <summary>
        /// Has to be called when finished completely with operations with the device.
        /// </summary>
        public void ReaderFinishSession()
        {
            // _sessionMediaType is not cleared here. With no connection, later commands reach
            // Transmit, which returns false.
            this.Disconnect();
        }

        /// <summary>
        /// Reads data from the media, data length is defined by parameter value.
        /// </summary>
        /// <param name="mediaDataToRead">Action <c>MediaData</c> to read</param>
        /// <returns>Action <c>MediaData</c> read</returns>
        public IMediaData ReaderReadData(IMediaData mediaDataToRead)
        {
            try
            {
                // Only SecurityReaderException becomes a status; other exceptions reach the
                // caller.
                return this._sessionMediaType == MediaTypeDesfire
                    ? this._desfireCommand.ReadData(mediaDataToRead)
                    : NewMediaData(mediaDataToRead, MediaActionStatus.MediaCardDataNotFound);
            }
            catch (SecurityReaderException)
            {
                return NewMediaData(mediaDataToRead, MediaActionStatus.SecurityError);
            }
        }

        /// <summary>
        /// Write data in the media
        /// </summary>
        /// <param name="mediaDataToWrite">Action <c>MediaData</c> to write</param>
        /// <returns>Action <c>MediaData</c> written</returns>
        public IMediaData ReaderWriteData(IMediaData mediaDataToWrite)
        {
            // no value: the Manager could not format it (as in the LEGIC device managers)
            if (mediaDataToWrite.Value == null)
                return NewMediaData(mediaDataToWrite, MediaActionStatus.DataFormatInvalid);

            try
            {
                // Without an authenticated session, nothing is sent and the status is
                // MediaCardDataNotFound.
                return this._sessionMediaType == MediaTypeDesfire
                    ? this._desfireCommand.WriteData(mediaDataToWrite)
                    : NewMediaData(mediaDataToWrite, MediaActionStatus.MediaCardDataNotFound);
            }
            catch (SecurityReaderException)
            {
                return NewMediaData(mediaDataToWrite, MediaActionStatus.SecurityError);
            }
        }

        private static IMediaData NewMediaData(IMediaData mediaData, MediaActionStatus status)
        {
            // Action, name and media type data are copied from the request. Value is an empty
            // array, never null.
            return new MediaData
            {
                Action = mediaData.Action,
                Name = mediaData.Name,
                MediaTypeDatas = mediaData.MediaTypeDatas,
                Status = status,
                Value = new byte[] { }
            };
        }

        /// <summary>
        /// Gets the reader information.
        /// </summary>
        /// <returns><see cref="T:Quarevia.SDK.CardReader.Commons.ReaderData.ReaderInformation"/> read</returns>
        public IReaderInformation GetReaderInformation()
        {
            var readerInformation = new ReaderInformation();
            readerInformation.Configuration = this._mediaReaderConfiguration;
            // The Mifare device reports no firmware and no extra information: an empty string and
            // an empty list.
            readerInformation.Firmware = string.Empty;
            readerInformation.MediasTypeSupported = new StringList();
            readerInformation.MediasTypeSupported.Add(MediaTypeDesfire);
            readerInformation.Information = new ParameterList();
            return readerInformation;
        }

        /// <summary>
        /// Gets static read-only SDK device information.
        /// </summary>
        /// <returns><see cref="T:Quarevia.SDK.CardReader.Mifare.ReaderData.ReaderSdkInformation"/> read</returns>
        public IReaderSdkInformation GetReaderSdkInformation()
        {
            return new ReaderData.ReaderSdkInformation();
        }

        /// <summary>
        /// Write structure of the media (ChipMan script of a Mifare DESFire)
        /// </summary>
        /// <param name="mediaStructure">The media structure</param>
        /// <returns>The media structure with its status</returns>
        public IMediaStructure UpdateStructure(IMediaStructure mediaStructure)
        {
            // Without a session this returns a status, whereas GetMediaInformationExtended throws.
            if (this._sessionMediaType != MediaTypeDesfire)
                return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.MediaCardDataNotFound);

            return this._desfireCommand.UpdateStructure(mediaStructure);
        }

        /// <summary>
        /// Gets the extended information of the media
        /// </summary>
        /// <param name="request">The request</param>
        /// <returns>The information</returns>
        public IParameterList GetMediaInformationExtended(IMediaInformationRequest request)
        {
            if (this._sessionMediaType != MediaTypeDesfire)
                throw new ArgumentException("Command not valid txp type");

            return this._desfireCommand.GetMediaInformationExtended(request);
        }

        /// <summary>
        /// A security media is a Legic master token: a Mifare reader has none
        /// </summary>
        public void AddSecurityMedia()
        {
            // Always throws, whatever the state of the reader.
            throw new NotSupportedException("No security media on a Mifare reader");
        }
        #endregion

        #region Media access
        private void MediaAdded(object sender, MediaAddedEventArgs e)
        {
            lock (this._mediaLock)
            {
                // The newest media replaces any earlier one. PulseAll wakes every thread waiting
                // in ReaderStartSession.
                this._mediaAccess = e.MediaAccess;
                Monitor.PulseAll(this._mediaLock);
            }
        }

        private void MediaRemoved(object sender, MediaRemovedEventArgs e)
        {
            lock (this._mediaLock)
            {
                // Clears the field only if the removed media is the current one, so a late removal
                // of an earlier media keeps the newer one. An open connection is left to
                // Disconnect.
                if (this._mediaAccess != null && this._mediaAccess.Compare(e.MediaAccess))
                    this._mediaAccess = null;
            }
        }

        private bool Transmit(byte[] dataToSend, out byte[] dataReceived)
        {
            // The local copy means a Disconnect on another thread, nulling the field between the
            // check and the call, cannot cause a NullReferenceException.
            var connection = this._connection;
            if (connection == null)
            {
                // An empty array rather than null, so callers can read Length on failure.
                dataReceived = new byte[0];
                return false;
            }
            return connection.Transmit(dataToSend, out dataReceived);
        }

        private void Disconnect()
        {
            var connection = this._connection;
            // The field is cleared before disconnecting, so Transmit stops using it and it stays
            // null even if Disconnect throws.
            this._connection = null;
            if (connection != null)
                connection.Disconnect();
        }
        #endregion
    }
}
