/*
 * Detects a LEGIC or Mifare card on a reader driven by the LEGIC 2000 command set, and then reads,
 * writes and restructures that card according to the configured media types. Init creates one
 * command reader and routes both Mifare command helpers through it. ReaderOpen opens that reader
 * and checks the firmware version. ReaderStartSession selects a detected transponder and records
 * its media type in _sessionMediaType. ReaderReadData, ReaderWriteData, UpdateStructure and
 * GetMediaInformationExtended branch on that recorded type: LEGIC types are handled here, and
 * Mifare types are passed to the DESFire or Classic helper. The expected call order is Init, then
 * ReaderOpen, then ReaderStartSession, then the data calls, then ReaderFinishSession and
 * ReaderClose.
 */
namespace Quarevia.SDK.CardReader.Legic2000.DeviceManager
{
    using System;
    using System.Linq;
    using Quarevia.SDK.CardReader.Commons.DeviceManager;
    using Quarevia.SDK.CardReader.Commons.MediaData;
    using Quarevia.SDK.CardReader.Commons.ReaderData;
    using Quarevia.SDK.CardReader.Commons.Structure;
    using Quarevia.SDK.CardReader.Commons.Utils;
    using Quarevia.SDK.CardReader.Contracts.Exceptions;
    using Quarevia.SDK.CardReader.Contracts.MediaData;
    using Quarevia.SDK.CardReader.Contracts.MediaInformation;
    using Quarevia.SDK.CardReader.Contracts.ReaderData;
    using Quarevia.SDK.CardReader.Contracts.Utils;
    using Quarevia.SDK.CardReader.Legic2000.CommandSet2000;
    using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Factories;
    using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;
    using Quarevia.SDK.CardReader.Legic2000.MifareClassic;
    using Quarevia.SDK.CardReader.Legic2000.ReaderData;
    using Quarevia.SDK.CardReader.Mifare.MifareDESFire;
    using Quarevia.SDK.CardReader.Commons.Structure.Parser;
    using Quarevia.SDK.Contracts.Access.DeviceAccess;

    /// <summary>
    /// Device manager
    /// </summary>
    public class DeviceManager : IDeviceManager
    {
        ///<summary>
        ///The legic2000 command set factory
        ///</summary>
        private readonly ICommandSet2000Factory _commandSet2000Factory;

        /// <summary>
        /// The mifare desfire commands
        /// </summary>
        private readonly IDesfireCommand _desfireCommand;

        /// <summary>
        /// The mifare classic commands
        /// </summary>
        private readonly IMifareClassicCommand _mifareClassicCommand;

        /// <summary>
        /// The legic txp data segment list parser
        /// </summary>
        private readonly ITxpDataSegmentListParser _dataSegmentListParser;

        /// <summary>
        /// The legic command reader
        /// </summary>
        private ICommandSet2000 _commandReader;

        /// <summary>
        /// The session media type
        /// </summary>
        private string _sessionMediaType;

        /// <summary>
        /// The medias configuration
        /// </summary>
        private IReaderDeviceConfiguration _mediaReaderConfiguration;

        /// <summary>
        /// Is mifare commands are available
        /// </summary>
        private bool _mifareCommandsAvailable;

        /// <summary>
        /// The firmware version
        /// </summary>
        private byte[] _firmwareVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceManager"/> class.
        /// </summary>
        /// <param name="commandSet2000Factory">The command set2000 factory.</param>
        /// <param name="desfireCommand">The desfire command.</param>
        /// <param name="mifareClassicCommand">The mifare classic command.</param>
        /// <param name="dataSegmentListParser">The legic txp data segment list parser.</param>
        public DeviceManager(ICommandSet2000Factory commandSet2000Factory, IDesfireCommand desfireCommand, IMifareClassicCommand mifareClassicCommand, ITxpDataSegmentListParser dataSegmentListParser)
        {
            // All four collaborators are required. The command reader itself is not built here; it
            // is created on the first Init call, so every member that touches _commandReader
            // depends on Init having run first.
            if (commandSet2000Factory == null)
            {
                throw new ArgumentNullException("commandSetFactory");
            }

            if (desfireCommand == null)
            {
                throw new ArgumentNullException("desfireCommand");
            }

            if (mifareClassicCommand == null)
            {
                throw new ArgumentNullException("mifareClassicCommand");
            }
            
            if (dataSegmentListParser == null)
            {
                throw new ArgumentNullException("dataSegmentListParser");
            }

            this._commandSet2000Factory = commandSet2000Factory;
            this._desfireCommand = desfireCommand;
            this._mifareClassicCommand = mifareClassicCommand;
            this._dataSegmentListParser = dataSegmentListParser;
        }

        #region IDeviceManager Methods

        /// <summary>
        /// Initializes the reader
        /// </summary>
        /// <param name="readerDeviceConfiguration">The reader device configuration.</param>
        /// <exception cref="System.ArgumentNullException">readerConfiguration</exception>
        /// <exception cref="System.ArgumentException">No valid access configuration</exception>
        public void Init(IReaderDeviceConfiguration readerDeviceConfiguration)
        {
            // Init checks three things: the configuration must be non-null, its Access must
            // implement IDeviceAccess (the cast when the reader is initialised relies on this),
            // and MediasConfiguration must be non-null. If any check fails, nothing is stored and
            // the previous state is kept.
            if (readerDeviceConfiguration == null)
            {
                throw new ArgumentNullException("readerConfiguration");
            }

            if (!(readerDeviceConfiguration.Access is IDeviceAccess))
            {
                throw new ArgumentException("No valid access configuration");
            }

            if (readerDeviceConfiguration.MediasConfiguration == null)
            {
                throw new ArgumentException("No valid medias configuration");
            }

            // The configuration is stored before any reader work. CheckFirmware and both
            // start-session paths read MediasConfiguration from it, so they always see the
            // configuration from the latest Init call.
            this._mediaReaderConfiguration = readerDeviceConfiguration;

            // On a repeat Init the existing reader is closed and then reused, not recreated. This
            // means the Mifare wiring done on the first call stays attached to the same reader
            // object.
            if (this._commandReader != null)
            {
                this._commandReader.Close();
            }

            // This runs on the first Init only. The reader is created from the factory, and both
            // Mifare helpers are wired to talk through it: the DESFire helper gets the reader's
            // Envelope wrapped in CommunicateWithMedia, and the Classic helper gets the reader
            // object itself. All three card families therefore share one link.
            if (this._commandReader == null)
            {
                this._commandReader = this._commandSet2000Factory.Create();
                this._desfireCommand.CommunicateCommand = new CommunicateWithMedia(this._commandReader.Envelope);
                this._mifareClassicCommand.CommunicateCommand = this._commandReader;
            }

            // The reader is initialised with the validated access settings. It is not opened until
            // ReaderOpen is called.
            this._commandReader.Init((IDeviceAccess)readerDeviceConfiguration.Access);
        }

        /// <summary>
        /// Opens the reader
        /// </summary>
        /// <exception cref="System.NullReferenceException"></exception>
        public void ReaderOpen()
        {
            // The reader only exists after Init, so opening before Init fails here with
            // NullReferenceException.
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // The port is opened first. The cached version is then cleared so that CheckFirmware
            // queries the device that was just opened. If CheckFirmware throws
            // FirmwareObsoleteException, the reader stays open.
            this._commandReader.Open();
            this._firmwareVersion = null;
            this.CheckFirmware();
        }

        /// <summary>
        /// Checks the firmware.
        /// </summary>
        private void CheckFirmware()
        {
            // A non-empty cached version means the check has already run, and
            // _mifareCommandsAvailable still holds the result from that earlier run.
            // ReaderStartSession calls this on every session, so the cache keeps it to a single
            // device query.
            if (this._firmwareVersion != null && _firmwareVersion.Length != 0)
            {
                return;
            }

            // The first byte of the version decides the session path. For example, a version
            // starting with 6 enables the Mifare commands and StartSessionV6AndMore, while one
            // starting with 5, or a null version, selects StartSessionV5AndLess.
            this._firmwareVersion = this._commandReader.GetSoftwareVersion();
            
            this._mifareCommandsAvailable = this._firmwareVersion != null && this._firmwareVersion[0] >= 6;
            
            // With an older firmware, any configured media named exactly MifareDesfire or
            // MifareClassic aborts with FirmwareObsoleteException. A configuration listing only
            // LEGIC media passes without error.
            if (!this._mifareCommandsAvailable && this._mediaReaderConfiguration.MediasConfiguration != null)
            {
                for (int index = 0; index < this._mediaReaderConfiguration.MediasConfiguration.Count; index++)
                {
                    string mediaName = this._mediaReaderConfiguration.MediasConfiguration[index].MediaTypeName;

                    if (mediaName == "MifareDesfire" || mediaName == "MifareClassic")
                    {
                        throw new FirmwareObsoleteException("Firmware is obsolete and cannot managed Mifare media");
                    }
                }
            }
        }

        /// <summary>
        /// Closes the reader
        /// </summary>
        /// <exception cref="System.NullReferenceException"></exception>
        public void ReaderClose()
        {
            // Closing requires a reader created by Init. _sessionMediaType and the firmware cache
            // are left as they are.
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            this._commandReader.Close();
        }

        /// <summary>
        /// Reads the media on the reader and returns the media uid and identify the media
        /// </summary>
        /// <param name="uid">the wanted uid of the media</param>
        /// <returns>IMediaInformation</returns>
        public IMediaInformation ReaderStartSession(string uid)
        {
            // CheckFirmware usually returns at once from the cache. It then chooses between
            // SearchTxp and the extended search, which also reports SAK and ATS values.
            this.CheckFirmware();
            if (!this._mifareCommandsAvailable)
            {
                return StartSessionV5AndLess(uid);
            }

            return StartSessionV6AndMore(uid);
        }

        /// <summary>
        /// Readers the start session for V5 and less firmware
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <returns>IMediaInformation</returns>
        /// <exception cref="System.NullReferenceException"></exception>
        private IMediaInformation StartSessionV5AndLess(string uid)
        {
            // The older-firmware session can recognise only LEGIC media, because Mifare commands
            // need the newer firmware.
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // The session type is reset first. If no transponder validates, the data methods fall
            // into their default branches and return CommunicationError.
            this._sessionMediaType = string.Empty;

            // Holds the result for the most recently examined transponder that passed the UID
            // filter. It is returned only when no transponder validates.
            MediaInformation mediaInformationMaximum = null;

            var txpList = this._commandReader.SearchTxp();

            for (var i = 0; i < txpList.Count; i++)
            {
                // SearchTxp returns entries that are cast to TxpData. The loop handles them in the
                // order the reader reports them.
                var txp = (TxpData)txpList[i];

                try
                {
                    string mediaName;
                    // ISO 14443 and ISO 15693 both map to LegicAdvant. Any other standard gets an
                    // empty name, which matches only a configuration whose MediaTypeName is empty.
                    switch (txp.Type)
                    {
                        case TxpRfidStd.LegicPrime:
                            mediaName = "LegicPrime";
                            break;
                        case TxpRfidStd.Iso14443:
                            mediaName = "LegicAdvant";
                            break;
                        case TxpRfidStd.Iso15693:
                            mediaName = "LegicAdvant";
                            break;
                        default:
                            mediaName = string.Empty;
                            break;
                    }

                    // Verify if uid to detect is valid with uid of media detected
                    if (uid != null && uid.Length > 0)
                    {
                        byte[] realUid;

                        // A 4-byte LEGIC Prime UID is rotated left by one byte before comparison.
                        // For example, 01 02 03 04 becomes 02 03 04 01, and the wanted UID is
                        // compared against the hex of that value. This copy is used only for the
                        // comparison, and a mismatch skips the transponder without recording a
                        // fallback result.
                        if (txp.Type == TxpRfidStd.LegicPrime & txp.Uid.Length == 4)
                        {
                            realUid = new[] { txp.Uid[1], txp.Uid[2], txp.Uid[3], txp.Uid[0] };
                        }
                        else
                        {
                            realUid = txp.Uid;
                        }

                        if (uid != ConvertString.ByteArrayToHex(realUid))
                        {
                            continue;
                        }
                    }

                    // A media modelu is required to validate detected media
                    if (this._mediaReaderConfiguration.MediasConfiguration == null)
                    {
                        // Without a media configuration nothing can be validated, so the
                        // transponder is skipped without recording a fallback result.
                        continue;
                    }

                    bool mediaValidated = false;
                    // Starts as an empty list and collects every configuration with the same media
                    // type name once the transponder has been selected.
                    var mediaConfigurations = new MediaConfigurationList(new IMediaConfiguration[0]);
                    
                    // Check if same media is specify in media configuration
                    for (var j = 0; j < this._mediaReaderConfiguration.MediasConfiguration.Count; j++)
                    {
                        // Only configurations whose MediaTypeName equals the mapped name are
                        // considered. The comparison is an exact string match.
                        if (this._mediaReaderConfiguration.MediasConfiguration[j].MediaTypeName != mediaName)
                        {
                            continue;
                        }

                        // Try if media detected can be selected in secret mode
                        if (
                            !mediaValidated
                            && !this._commandReader.SelectTxp(txp, SelectTxpMode.Legic))
                        {
                            continue;
                        }

                        // SelectTxp runs for each matching configuration until one succeeds. After
                        // that, mediaValidated skips both the reselect and this rotation, so
                        // txp.Uid is rotated in place exactly once. A second rotation would turn
                        // 01 02 03 04 into 03 04 01 02.
                        if (!mediaValidated && mediaName == "LegicPrime" && txp.Uid.Length == 4)
                        {
                            txp.Uid = new[] { txp.Uid[1], txp.Uid[2], txp.Uid[3], txp.Uid[0] };
                        }

                        // Recording the type here is what lets ReaderReadData, ReaderWriteData and
                        // UpdateStructure take their LEGIC branches afterwards.
                        this._sessionMediaType = mediaName;
                        mediaValidated = true;

                        mediaConfigurations.Add(this._mediaReaderConfiguration.MediasConfiguration[j]);
                    }

                    // The UID reported back is the hex of txp.Uid. For a validated Prime card this
                    // is the rotated value; when selection failed, it is the UID as the reader
                    // returned it.
                    var mediaInformation = new MediaInformation(
                            ConvertString.ByteArrayToHex(txp.Uid),
                            mediaName,
                            mediaValidated,
                            null,
                            mediaConfigurations);

                    // Each examined transponder overwrites the fallback result, so the last one
                    // wins. The first validated transponder returns at once, and a
                    // ReadCardException for a transponder is swallowed so the loop moves on to the
                    // next one.
                    mediaInformationMaximum = mediaInformation;

                    if (mediaValidated)
                    {
                        return mediaInformation;
                    }
                }
                catch (ReadCardException)
                {
                }
            }

            // This is reached when no transponder validated. If any transponder got past the UID
            // and configuration checks, its unvalidated result is returned.
            if (mediaInformationMaximum != null)
            {
                return mediaInformationMaximum;
            }

            // If nothing was examined (an empty search, or every transponder filtered out or
            // failing), the result has empty UID and name and a null configuration list, not an
            // empty one.
            return new MediaInformation(
                    string.Empty,
                    string.Empty,
                    false,
                    null,
                    null);
        }

        /// <summary>
        /// Readers the start session for V6 and more firmware
        /// </summary>
        /// <param name="uid">The uid.</param>
        /// <returns>IMediaInformation</returns>
        /// <exception cref="System.NullReferenceException"></exception>
        /// <exception cref="System.NotSupportedException">Invalid txp type</exception>
        private IMediaInformation StartSessionV6AndMore(string uid)
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // As on the older path, clearing the type first makes a failed session leave the data
            // methods in their default branches.
            this._sessionMediaType = string.Empty;

            MediaInformation mediaInformationMaximum = null;

            // The extended search also reports TagId, SAK and ATS, which are needed to tell Mifare
            // cards apart from LEGIC ISO 14443 cards.
            var txpList = this._commandReader.SearchTxpExt();

            for (var i = 0; i < txpList.Count; i++)
            {
                var txp = (TxpExtData)txpList[i];

                // Records whether this transponder has already been selected or authenticated in
                // this pass. Later steps check it so they do not select again.
                bool txpSelected = false;
                
                try
                {
                    string mediaName = string.Empty;
                    switch (txp.Type)
                    {
                        case TxpRfidStd.LegicPrime:
                            mediaName = "LegicPrime";
                            break;

                        case TxpRfidStd.Iso14443:
                            // For ISO 14443, a NoTag transponder is treated as LegicAdvant and a
                            // Sah transponder is probed further. Any other TagId leaves the name
                            // empty.
                            switch (txp.TagId)
                            {
                                case TxpStructure.NoTag:
                                    mediaName = "LegicAdvant";
                                    break;

                                case TxpStructure.Sah:
                                    // LEGIC selection is tried first. If it succeeds, the card is
                                    // LegicAdvant and txpSelected is set, so the LegicAdvant
                                    // branch below does not select it again.
                                    if (this._commandReader.SelectTxp(txp, SelectTxpMode.Legic))
                                    {
                                        mediaName = "LegicAdvant";
                                        txpSelected = true;
                                    }
                                    else if (txp.Sak == 0x20 && txp.Ats == 0x75778182)
                                    {
                                        // DESFire is recognised only when both SAK and ATS equal
                                        // these exact values. No selection happens here; the
                                        // DESFire branch selects the card in transparent mode
                                        // later.
                                        mediaName = "MifareDesfire";
                                    }
                                    else if (txp.Sak == 0x88 || txp.Sak == 0x08)
                                    {
                                        // Either of these two SAK values marks a Classic card.
                                        // Authentication happens in the Classic branch.
                                        mediaName = "MifareClassic";
                                    }
                                    else
                                    {
                                        mediaName = string.Empty;
                                    }

                                    break;
                            }

                            break;

                        case TxpRfidStd.Iso15693:
                            mediaName = "LegicAdvant";
                            break;

                        default:
                            // NotSupportedException is not a ReadCardException, so it leaves the
                            // transponder loop and the method altogether.
                            throw new NotSupportedException("txp.Type");
                    }

                    // A media modelu is required to validate detected media
                    if (this._mediaReaderConfiguration.MediasConfiguration == null)
                    {
                        continue;
                    }

                    bool mediaValidated = false;
                    // realUid starts as the hex of the reported UID. The Prime and DESFire
                    // branches may replace it before it is compared and returned.
                    string realUid = ConvertString.ByteArrayToHex(txp.Uid);
                    var mediaConfigurations = new MediaConfigurationList(new IMediaConfiguration[0]);
                    
                    // An empty media name matches no case. The transponder then becomes an
                    // unvalidated fallback result with an empty configuration list, and the
                    // wanted-UID filter is not applied to it.
                    switch (mediaName)
                    {
                        case "MifareClassic":
                            
                            // Verify if uid to detect is valid with uid of media detected
                            if (!VerifyUid(uid, realUid))
                            {
                                continue;
                            }

                            // Check if same media is specify in media configuration
                            for (var j = 0; j < this._mediaReaderConfiguration.MediasConfiguration.Count; j++)
                            {
                                if (this._mediaReaderConfiguration.MediasConfiguration[j].MediaTypeName != mediaName)
                                {
                                    continue;
                                }

                                // Classic authentication is tried with each matching
                                // configuration's Parameters until one succeeds. From then on
                                // txpSelected short-circuits the check, so the remaining Classic
                                // configurations are added without authenticating again; a failed
                                // attempt just moves to the next configuration.
                                if (txpSelected || this._mifareClassicCommand.Authentification(txp, this._mediaReaderConfiguration.MediasConfiguration[j].Parameters))
                                {
                                    txpSelected = true;
                                    this._sessionMediaType = mediaName;
                                    mediaValidated = true;

                                    mediaConfigurations.Add(this._mediaReaderConfiguration.MediasConfiguration[j]);
                                }
                            }

                            break;

                        case "MifareDesfire":
                            // This list is shared by every DESFire authentication in this pass and
                            // is passed along with the UID.
                            var uids = new StringList();

                            for (var j = 0; j < this._mediaReaderConfiguration.MediasConfiguration.Count; j++)
                            {
                                if (this._mediaReaderConfiguration.MediasConfiguration[j].MediaTypeName != mediaName)
                                {
                                    continue;
                                }

                                // Try if media detected can be selected in transparent mode
                                if (!txpSelected && !this._commandReader.SelectTxp(txp, SelectTxpMode.Transparent))
                                {
                                    continue;
                                }

                                // Transparent-mode selection happens once per transponder. If it
                                // fails, each later matching configuration tries the selection
                                // again.
                                txpSelected = true;

                                // Authentication runs for every matching configuration and is not
                                // skipped once the card is selected. Because realUid is passed by
                                // reference, the DESFire command may replace it. The wanted UID is
                                // therefore checked against the value left after authentication,
                                // and that value is the one reported.
                                if (this._desfireCommand.AuthenticationAnUid(this._mediaReaderConfiguration.MediasConfiguration[j].Parameters, ref realUid, uids) && VerifyUid(uid, realUid))
                                {
                                    this._sessionMediaType = mediaName;
                                    mediaValidated = true;

                                    mediaConfigurations.Add(this._mediaReaderConfiguration.MediasConfiguration[j]);
                                }
                            }

                            break;

                        case "LegicPrime":
                            for (var j = 0; j < this._mediaReaderConfiguration.MediasConfiguration.Count; j++)
                            {
                                if (this._mediaReaderConfiguration.MediasConfiguration[j].MediaTypeName != mediaName)
                                {
                                    continue;
                                }

                                // Try if media detected can be selected in secret mode
                                if (
                                    !txpSelected
                                    && !this._commandReader.SelectTxp(txp, SelectTxpMode.Legic))
                                {
                                    // A failed LEGIC selection blanks mediaName. Later LegicPrime
                                    // configurations then no longer pass the name check, and the
                                    // result reports an empty media type.
                                    mediaName = string.Empty;
                                    continue;
                                }

                                // The rotation is always computed from the unchanged txp.Uid.
                                // After a UID mismatch leaves txpSelected false, the selection and
                                // rotation run again with the same outcome; for example, 01020304
                                // becomes 02030401 each time.
                                if (!txpSelected && txp.Uid.Length == 4)
                                {
                                    realUid = ConvertString.ByteArrayToHex(new[] { txp.Uid[1], txp.Uid[2], txp.Uid[3], txp.Uid[0] });
                                }

                                // Verify if uid to detect is valid with uid of media detected
                                if (!VerifyUid(uid, realUid))
                                {
                                    // A mismatch leaves txpSelected false and the configuration is
                                    // not added, so the next matching configuration repeats the
                                    // selection.
                                    continue;
                                }

                                this._sessionMediaType = mediaName;
                                mediaValidated = true;

                                mediaConfigurations.Add(this._mediaReaderConfiguration.MediasConfiguration[j]);

                                txpSelected = true;
                            }
                            
                            break;

                        case "LegicAdvant":
                            // Verify if uid to detect is valid with uid of media detected
                            if (!VerifyUid(uid, realUid))
                            {
                                // For LegicAdvant the UID is checked once, before any selection,
                                // against the unrotated hex. A mismatch skips the transponder
                                // without recording a fallback result.
                                continue;
                            }

                            for (var j = 0; j < this._mediaReaderConfiguration.MediasConfiguration.Count; j++)
                            {
                                if (this._mediaReaderConfiguration.MediasConfiguration[j].MediaTypeName != mediaName)
                                {
                                    continue;
                                }

                                // Try if media detected can be selected in secret mode
                                if (
                                    !txpSelected
                                    && !this._commandReader.SelectTxp(txp, SelectTxpMode.Legic))
                                {
                                    // As with Prime, a failed selection blanks the name, so later
                                    // LegicAdvant configurations stop matching.
                                    mediaName = string.Empty;
                                    continue;
                                }

                                this._sessionMediaType = mediaName;
                                mediaValidated = true;

                                mediaConfigurations.Add(this._mediaReaderConfiguration.MediasConfiguration[j]);
                                txpSelected = true;
                            }

                            break;
                    }

                    // The result carries realUid, which may have been rotated or replaced by the
                    // branch above, together with every configuration accepted for this
                    // transponder.
                    var mediaInformation = new MediaInformation(
                            realUid,
                            mediaName,
                            mediaValidated,
                            null,
                            mediaConfigurations);

                    // The last examined transponder becomes the fallback result. The first
                    // validated one returns at once, and ReadCardException skips to the next
                    // transponder.
                    mediaInformationMaximum = mediaInformation;

                    if (mediaValidated)
                    {
                        return mediaInformation;
                    }
                }
                catch (ReadCardException)
                {
                }
            }

            if (mediaInformationMaximum != null)
            {
                return mediaInformationMaximum;
            }

            // This is returned when no transponder reached the result stage. It has a null
            // configuration list.
            return new MediaInformation(
                    string.Empty,
                    string.Empty,
                    false,
                    null,
                    null);
        }

        /// <summary>
        /// Finishes the reader session
        /// </summary>
        /// <exception cref="System.NullReferenceException"></exception>
        public void ReaderFinishSession()
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // Puts the reader back to idle. _sessionMediaType is not cleared, so later data calls
            // still branch on the last session's type until the next ReaderStartSession.
            this._commandReader.Idle(false);
        }

        /// <summary>
        /// Read the media with given media model
        /// </summary>
        /// <param name="mediaDataToRead">The media data to read.</param>
        /// <returns>IMediaData</returns>
        /// <exception cref="System.NullReferenceException"></exception>
        public IMediaData ReaderReadData(IMediaData mediaDataToRead)
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // A null request, null MediaTypeDatas or empty Name yields a bare ConfigurationError
            // with nothing echoed back. A null Name passes this check.
            if (mediaDataToRead == null || mediaDataToRead.MediaTypeDatas == null || mediaDataToRead.Name == string.Empty)
            {
                return new MediaData
                {
                    Action = MediaAction.Read,
                    Status = MediaActionStatus.ConfigurationError
                };
            }

            var mediaTypeDatas = mediaDataToRead.MediaTypeDatas;

            try
            {
                // The branch taken is decided by the media type recorded by the last
                // ReaderStartSession, not by the request.
                switch (this._sessionMediaType)
                {
                    case "LegicAdvant":
                    case "LegicPrime":
                        {
                            var mediaDataLegic = new MediaDataLegic();

                            try
                            {
                                bool done = false;
                                // Only the first entry whose Name equals the session media type is
                                // used. Any later matching entries are ignored.
                                for (int i = 0; i < mediaTypeDatas.Count; i++)
                                {
                                    if (mediaTypeDatas[i].Name != this._sessionMediaType)
                                    {
                                        continue;
                                    }

                                    mediaDataLegic.Length = mediaTypeDatas[i].Length;

                                    var parameters = mediaTypeDatas[i].Parameters;
                                    try
                                    {
                                        // SegmentData and any unrecognised DataKind load Stamp and
                                        // Address. The two UID kinds only set DataKind, because
                                        // the UID read needs no segment address.
                                        switch (parameters["DataKind"])
                                        {
                                            case "SegmentData":
                                                SetSegmentDataParameter(mediaDataLegic, parameters);
                                                break;
                                            case "Uid":
                                                mediaDataLegic.DataKind = MediaDataKind.Uid;
                                                break;
                                            case "UidWithChecksum":
                                                mediaDataLegic.DataKind = MediaDataKind.UidWithChecksum;
                                                break;
                                            default:
                                                SetSegmentDataParameter(mediaDataLegic, parameters);
                                                break;
                                        }
                                    }
                                    catch (ConfigurationException)
                                    {
                                        // If looking up DataKind raises ConfigurationException,
                                        // the entry is read as segment data.
                                        SetSegmentDataParameter(mediaDataLegic, parameters);
                                    }

                                    done = true;
                                    break;
                                }

                                // This is reached when no entry names the session's media type.
                                if (done == false)
                                {
                                    return new MediaData
                                    {
                                        Action = mediaDataToRead.Action,
                                        Name = mediaDataToRead.Name,
                                        MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                        Status = MediaActionStatus.ConfigurationError,
                                        Value = new byte[0]
                                    };
                                }
                            }
                            catch (Exception)
                            {
                                // Any other failure while reading the parameters, including a
                                // Stamp or Address that cannot be converted in the fallback call,
                                // is reported as CommunicationError.
                                return new MediaData
                                {
                                    Action = mediaDataToRead.Action,
                                    Name = mediaDataToRead.Name,
                                    MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                    Status = MediaActionStatus.CommunicationError,
                                    Value = new byte[0]
                                };
                            }

                            switch (mediaDataLegic.DataKind)
                            {
                                case MediaDataKind.SegmentData:
                                    {
                                        byte[] data;
                                        // The segment must first be found by its stamp. Read then
                                        // uses Address and Length, and its output is returned as
                                        // Value; if either call fails, the result has an empty
                                        // Value.
                                        if (this._commandReader.SearchSegment(mediaDataLegic.Stamp) && this._commandReader.Read(mediaDataLegic.Address, mediaDataLegic.Length, out data))
                                        {
                                            return new MediaData
                                            {
                                                Action = mediaDataToRead.Action,
                                                Name = mediaDataToRead.Name,
                                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                                Status = MediaActionStatus.NoError,
                                                Value = data
                                            };
                                        }
                                        else
                                        {
                                            return new MediaData
                                            {
                                                Action = mediaDataToRead.Action,
                                                Name = mediaDataToRead.Name,
                                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                                Status = MediaActionStatus.CommunicationError,
                                                Value = new byte[0]
                                            };
                                        }
                                    }

                                case MediaDataKind.Uid:
                                case MediaDataKind.UidWithChecksum:
                                    {
                                        byte[] uid;
                                        TxpRfidStd rfidStd;
                                        // The checksum flag follows the requested DataKind. The
                                        // reader also reports the RF standard, which decides
                                        // whether the bytes are reordered.
                                        if (this._commandReader.GetUid(mediaDataLegic.DataKind == MediaDataKind.UidWithChecksum, out uid, out rfidStd))
                                        {
                                            // LEGIC Prime UIDs are rotated the same way as during
                                            // the session. For example, 01 02 03 04 becomes 02 03
                                            // 04 01, and with a checksum 01 02 03 04 05 becomes 02
                                            // 03 04 01 05, keeping the fifth byte last; other
                                            // lengths and standards are returned as read.
                                            if (rfidStd == TxpRfidStd.LegicPrime)
                                            {
                                                switch (uid.Length)
                                                {
                                                    case 4:
                                                        uid = new[] { uid[1], uid[2], uid[3], uid[0] };
                                                        break;
                                                    case 5:
                                                        uid = new[] { uid[1], uid[2], uid[3], uid[0], uid[4] };
                                                        break;
                                                }
                                            }

                                            return new MediaData
                                            {
                                                Action = mediaDataToRead.Action,
                                                Name = mediaDataToRead.Name,
                                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                                Status = MediaActionStatus.NoError,
                                                Value = uid
                                            };
                                        }
                                        else
                                        {
                                            return new MediaData
                                            {
                                                Action = mediaDataToRead.Action,
                                                Name = mediaDataToRead.Name,
                                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                                Status = MediaActionStatus.CommunicationError,
                                                Value = new byte[0]
                                            };
                                        }
                                    }

                                default:
                                    return new MediaData
                                    {
                                        Action = mediaDataToRead.Action,
                                        Name = mediaDataToRead.Name,
                                        MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                        Status = MediaActionStatus.CommunicationError,
                                        Value = new byte[0]
                                    };
                            }
                        }

                    case "MifareDesfire":
                        // Both Mifare types pass the whole request, including its validation, to
                        // the helper created with this manager.
                        return this._desfireCommand.ReadData(mediaDataToRead);

                    case "MifareClassic":
                        return this._mifareClassicCommand.ReadData(mediaDataToRead);

                    default:
                        // With no recorded session type, for example after a start session that
                        // validated nothing, reads report CommunicationError.
                        return new MediaData
                        {
                            Action = mediaDataToRead.Action,
                            Name = mediaDataToRead.Name,
                            MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                            Status = MediaActionStatus.CommunicationError,
                            Value = new byte[0]
                        };
                }
            }
            catch (SecurityReaderException)
            {
                // A SecurityReaderException from any branch, including the delegated Mifare reads,
                // becomes SecurityError.
                return new MediaData
                {
                    Action = mediaDataToRead.Action,
                    Name = mediaDataToRead.Name,
                    MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                    Status = MediaActionStatus.SecurityError,
                    Value = new byte[0]
                };
            }
        }

        /// <summary>
        /// Writes the data from media.
        /// </summary>
        /// <param name="mediaDataToWrite">The media data to write.</param>
        /// <returns>IMediaData</returns>
        /// <exception cref="System.NullReferenceException"></exception>
        public IMediaData ReaderWriteData(IMediaData mediaDataToWrite)
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            if (mediaDataToWrite == null || mediaDataToWrite.MediaTypeDatas == null || mediaDataToWrite.Name == string.Empty)
            {
                return new MediaData
                {
                    Action = MediaAction.Write,
                    Status = MediaActionStatus.ConfigurationError
                };
            }

            // A null Value is rejected as DataFormatInvalid. An empty array passes this check and
            // is then judged by the length rule.
            if (mediaDataToWrite.Value == null)
            {
                return new MediaData
                {
                    Action = mediaDataToWrite.Action,
                    Name = mediaDataToWrite.Name,
                    MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                    Status = MediaActionStatus.DataFormatInvalid,
                    Value = new byte[0]
                };
            }

            var mediaTypeDatas = mediaDataToWrite.MediaTypeDatas;

            try
            {
                MediaDataLegic mediaDataLegic;

                switch (this._sessionMediaType)
                {
                    case "LegicAdvant":
                    case "LegicPrime":
                        {
                            mediaDataLegic = new MediaDataLegic();
                            bool done;

                            try
                            {
                                done = false;

                                for (int i = 0; i < mediaTypeDatas.Count; i++)
                                {
                                    if (mediaTypeDatas[i].Name != this._sessionMediaType)
                                    {
                                        continue;
                                    }

                                    mediaDataLegic.Length = mediaTypeDatas[i].Length;

                                    var parameters = mediaTypeDatas[i].Parameters;
                                    // Writes use Stamp and Address directly without looking at
                                    // DataKind, so LEGIC writes always target segment data.
                                    mediaDataLegic.Stamp = ConvertString.HexToByteArray(parameters["Stamp"]);
                                    mediaDataLegic.Address = Convert.ToInt32(parameters["Address"]);
                                    // The configured Length must equal the value length exactly.
                                    // For example, with Length 16, both an 8-byte and a 20-byte
                                    // value are rejected as ExcessiveLength.
                                    if (mediaDataLegic.Length != mediaDataToWrite.Value.Length)
                                    {
                                        return new MediaData
                                        {
                                            Action = mediaDataToWrite.Action,
                                            Name = mediaDataToWrite.Name,
                                            MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                                            Status = MediaActionStatus.ExcessiveLength,
                                            Value = new byte[0]
                                        };
                                    }

                                    done = true;
                                    break;
                                }

                                if (done == false)
                                {
                                    return new MediaData
                                    {
                                        Action = mediaDataToWrite.Action,
                                        Name = mediaDataToWrite.Name,
                                        MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                                        Status = MediaActionStatus.ConfigurationError,
                                        Value = new byte[0]
                                    };
                                }
                            }
                            catch (Exception)
                            {
                                // Conversion failures in Stamp or Address are reported as
                                // CommunicationError, as on the read path.
                                return new MediaData
                                {
                                    Action = mediaDataToWrite.Action,
                                    Name = mediaDataToWrite.Name,
                                    MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                                    Status = MediaActionStatus.CommunicationError,
                                    Value = new byte[0]
                                };
                            }
                        }
                        // Only the LEGIC case leaves the switch without returning, which is why
                        // mediaDataLegic is always assigned when the write below runs.
                        break;

                    case "MifareDesfire":
                        return this._desfireCommand.WriteData(mediaDataToWrite);

                    case "MifareClassic":
                        return this._mifareClassicCommand.WriteData(mediaDataToWrite);

                    default:
                        // Unlike the read path, write results echo the caller's Value back, even
                        // on errors.
                        return new MediaData
                        {
                            Action = mediaDataToWrite.Action,
                            Name = mediaDataToWrite.Name,
                            MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                            Status = MediaActionStatus.CommunicationError,
                            Value = mediaDataToWrite.Value
                        };
                }

                byte[] data = mediaDataToWrite.Value;

                // The segment is located by stamp before Write runs at the configured address. If
                // the stamp is not found, the result is CommunicationError.
                if (this._commandReader.SearchSegment(mediaDataLegic.Stamp))
                {
                    if (!this._commandReader.Write(mediaDataLegic.Address, data))
                    {
                        return new MediaData
                        {
                            Action = mediaDataToWrite.Action,
                            Name = mediaDataToWrite.Name,
                            MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                            Status = MediaActionStatus.CommunicationError,
                            Value = mediaDataToWrite.Value
                        };
                    }

                    return new MediaData
                    {
                        Action = mediaDataToWrite.Action,
                        Name = mediaDataToWrite.Name,
                        MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                        Status = MediaActionStatus.NoError,
                        Value = mediaDataToWrite.Value
                    };
                }

                return new MediaData
                {
                    Action = mediaDataToWrite.Action,
                    Name = mediaDataToWrite.Name,
                    MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                    Status = MediaActionStatus.CommunicationError,
                    Value = mediaDataToWrite.Value
                };
            }
            catch (SecurityReaderException)
            {
                return new MediaData
                {
                    Action = mediaDataToWrite.Action,
                    Name = mediaDataToWrite.Name,
                    MediaTypeDatas = mediaDataToWrite.MediaTypeDatas,
                    Status = MediaActionStatus.SecurityError,
                    Value = mediaDataToWrite.Value
                };
            }
        }

        /// <summary>
        /// Gets the reader information.
        /// </summary>
        /// <returns>IReaderInformation</returns>
        public IReaderInformation GetReaderInformation()
        {
            var readerInformation = new ReaderInformation();
            string firmwareVersion = string.Empty;

            // The version is fetched only if nothing is cached. The listed reader exceptions are
            // swallowed, which leaves the firmware string empty. This fetch does not update
            // _mifareCommandsAvailable.
            if (this._firmwareVersion == null)
            {
                try
                {
                    this._firmwareVersion = this._commandReader.GetSoftwareVersion();
                }
                catch (NotInitializedException)
                {
                }
                catch (PortIsClosedException)
                {
                }
                catch (SecurityReaderException)
                {
                }
                catch (CommunicationException)
                {
                }
                catch (FirmwareObsoleteException)
                {
                }
                catch (DriverNotInstalledException)
                {
                }
                catch (DriverObsoleteException)
                {
                }
            }

            if (this._firmwareVersion != null)
            {
                // The bytes are joined as decimal numbers with dots, so {6, 2, 1} gives "6.2.1".
                // The unary plus turns the first byte into an int before it is concatenated.
                for (int i = 0; i < this._firmwareVersion.Length; i++)
                {
                    if (firmwareVersion != string.Empty)
                    {
                        firmwareVersion += "." + this._firmwareVersion[i];
                    }
                    else
                    {
                        firmwareVersion += +this._firmwareVersion[i];
                    }
                }
            }

            readerInformation.Configuration = this._mediaReaderConfiguration;
            readerInformation.Firmware = firmwareVersion;
            readerInformation.MediasTypeSupported = new StringList();
            // Both LEGIC types are always listed. The Mifare types are listed only when the last
            // CheckFirmware enabled them.
            readerInformation.MediasTypeSupported.Add("LegicAdvant");
            readerInformation.MediasTypeSupported.Add("LegicPrime");
            
            if (this._mifareCommandsAvailable)
            {
                readerInformation.MediasTypeSupported.Add("MifareDesfire");
                readerInformation.MediasTypeSupported.Add("MifareClassic");
            }

            readerInformation.Information = new ParameterList();

            return readerInformation;
        }

        /// <summary>
        /// Gets the reader SDK information.
        /// </summary>
        /// <returns>
        /// IReaderSdkInformation
        /// </returns>
        public IReaderSdkInformation GetReaderSdkInformation()
        {
            return new ReaderSdkInformation();
        }

        /// <summary>
        /// Updates the structure.
        /// </summary>
        /// <param name="mediaStructure">The media structure.</param>
        /// <returns>IMediaStructure</returns>
        /// <exception cref="System.NullReferenceException"></exception>
        public IMediaStructure UpdateStructure(IMediaStructure mediaStructure)
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // A missing structure, missing type structures or empty name returns
            // ConfigurationError with an empty name and a null structure list.
            if (mediaStructure == null || mediaStructure.MediaTypeStructures == null || mediaStructure.Name == string.Empty)
            {
                return new MediaStructure(
                    string.Empty,
                    MediaStructureAction.Add,
                    null,
                    MediaActionStatus.ConfigurationError);
            }

            var mediaTypeStructures = mediaStructure.MediaTypeStructures;

            try
            {
                TxpDataSegmentList txpDataSegmentList;

                switch (this._sessionMediaType)
                {
                    case "LegicAdvant":
                    case "LegicPrime":
                        {
                            txpDataSegmentList = null;

                            try
                            {
                                bool done = false;

                                // Only the first entry whose Name equals the session media type is
                                // parsed into a segment list.
                                for (int i = 0; i < mediaTypeStructures.Count; i++)
                                {
                                    if (mediaTypeStructures[i].Name != this._sessionMediaType)
                                    {
                                        continue;
                                    }

                                    byte[] structureData = mediaTypeStructures[i].StructureData;
                                    txpDataSegmentList = this._dataSegmentListParser.Parse(structureData);

                                    done = true;
                                    break;
                                }

                                if (done == false)
                                {
                                    return new MediaStructure(
                                        mediaStructure.Name,
                                        mediaStructure.Action,
                                        mediaStructure.MediaTypeStructures,
                                        MediaActionStatus.ConfigurationError);
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception from the parser is reported as ConfigurationError.
                                return new MediaStructure(
                                    mediaStructure.Name,
                                    mediaStructure.Action,
                                    mediaStructure.MediaTypeStructures,
                                    MediaActionStatus.ConfigurationError);
                            }
                        }

                        for (var i = 0; i < txpDataSegmentList.Count; i++)
                        {
                            switch (mediaStructure.Action)
                            {
                                case MediaStructureAction.Add:
                                    {
                                        int numSegment;
                                        // When adding, a segment whose stamp is already present is
                                        // skipped, and the rest are created with AddSegment. The
                                        // first failure stops the loop with MediaCardDataNotFound,
                                        // and segments added before it stay on the card.
                                        if (!this._commandReader.SearchSegment(txpDataSegmentList[i].Stamp) && !this._commandReader.AddSegment(txpDataSegmentList[i], out numSegment))
                                        {
                                            return new MediaStructure(
                                                mediaStructure.Name,
                                                mediaStructure.Action,
                                                mediaStructure.MediaTypeStructures,
                                                MediaActionStatus.MediaCardDataNotFound);
                                        }
                                    }

                                    break;

                                case MediaStructureAction.Delete:
                                    // The result of DeleteSegment is not inspected, so a Delete
                                    // ends in NoError unless an exception is raised.
                                    this._commandReader.DeleteSegment(txpDataSegmentList[i].Stamp);
                                    break;

                                default:
                                    // Any other action fails on the first segment. With an empty
                                    // segment list the loop never runs, and NoError is returned
                                    // for every action.
                                    return new MediaStructure(
                                        mediaStructure.Name,
                                        mediaStructure.Action,
                                        mediaStructure.MediaTypeStructures,
                                        MediaActionStatus.CommunicationError);
                            }
                        }
                        return new MediaStructure(
                            mediaStructure.Name,
                            mediaStructure.Action,
                            mediaStructure.MediaTypeStructures,
                            MediaActionStatus.NoError);

                    case "MifareDesfire":
                        return this._desfireCommand.UpdateStructure(mediaStructure);

                    case "MifareClassic":
                        // Classic cards have no structure support here, so every action reports
                        // CommunicationError.
                        return new MediaStructure(
                            mediaStructure.Name,
                            mediaStructure.Action,
                            mediaStructure.MediaTypeStructures,
                            MediaActionStatus.CommunicationError);

                    default:
                        return new MediaStructure(
                            mediaStructure.Name,
                            mediaStructure.Action,
                            mediaStructure.MediaTypeStructures,
                            MediaActionStatus.CommunicationError);
                }
            }
            catch (SecurityReaderException)
            {
                return new MediaStructure(
                    mediaStructure.Name,
                    mediaStructure.Action,
                    mediaStructure.MediaTypeStructures,
                    MediaActionStatus.SecurityError);
            }
        }

        #endregion
        
        #region Static Methods

        /// <summary>
        /// Sets the segment data parameter.
        /// </summary>
        /// <param name="mediaDataLegic">The media data legic.</param>
        /// <param name="parameters">The parameters.</param>
        private static void SetSegmentDataParameter(MediaDataLegic mediaDataLegic, IParameterList parameters)
        {
            // The stamp comes from a hex string and the address from Convert.ToInt32. Conversion
            // exceptions propagate to the caller's catch, which turns them into an error status.
            mediaDataLegic.DataKind = MediaDataKind.SegmentData;
            mediaDataLegic.Stamp = ConvertString.HexToByteArray(parameters["Stamp"]);
            mediaDataLegic.Address = Convert.ToInt32(parameters["Address"]);
        }

        #endregion

        /// <summary>
        /// Gets the media information.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// IParameterList
        /// </returns>
        public IParameterList GetMediaInformationExtended(IMediaInformationRequest request)
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }
            // Only LEGIC and DESFire sessions are supported. Other media types, including
            // MifareClassic, end in ArgumentException.
            switch (this._sessionMediaType)
            {
                case "LegicAdvant":
                case "LegicPrime":
                    switch (request.Action)
                    {
                        case MediaInformationAction.StructureList:
                            {
                                var list = new ParameterList();
                                byte count;
                                bool readDisabled = false;
                                // Segments are counted by searching with an empty stamp at indexes
                                // starting from 1 until the search fails. For example, a card with
                                // two segments produces Segment0=0 and Segment1=1.
                                for (count = 0; this._commandReader.SearchSegment(new byte[0], (byte)(count + 1), out readDisabled); count++)
                                {
                                    list.Add("Segment" + count, count.ToString());
                                }

                                return list;
                            }

                        case MediaInformationAction.StructureSettings:
                            {
                                // The requested Segment is zero-based, matching the StructureList
                                // names, and is shifted by one for the reader.
                                var segment = (byte)ConvertString.ToInt32(request.Parameters["Segment"]);
                                var list = new ParameterList();

                                bool readDisabled = false;
                                // If the segment is not found, an empty list is returned.
                                if (!this._commandReader.SearchSegment(new byte[0], (byte)(segment + 1), out readDisabled))
                                {
                                    return list;
                                }

                                SegInfoExt segmentInfoExtended;
                                // The extended info describes the segment located by the search
                                // just before it.
                                if (this._commandReader.GetSegmentInfoExtended(out segmentInfoExtended))
                                {
                                    list.Add("SegmentLength", segmentInfoExtended.SegmentLength.ToString());
                                    list.Add("Type", segmentInfoExtended.SegmentType.ToString());
                                    // A readable segment reports all its settings. An unreadable
                                    // one reports only its length and type, plus ReadDisable
                                    // "True" when the search flagged it as read-disabled.
                                    if (segmentInfoExtended.CanRead)
                                    {
                                        list.Add("ReadDisable", segmentInfoExtended.Rd.ToString());
                                        list.Add("OrganizationLevelEnable", segmentInfoExtended.Ole.ToString());
                                        list.Add("FunctionLevel", segmentInfoExtended.Fl.ToString());
                                        list.Add("DataLength", segmentInfoExtended.DataLength.ToString());
                                        list.Add("WriteReadProtection", segmentInfoExtended.Wrp.ToString());
                                        list.Add("WriteReadConditional", segmentInfoExtended.Wrc.ToString());
                                        list.Add("OrganizationLevel", segmentInfoExtended.Ol.ToString());
                                        list.Add("Stamp", ConvertString.ByteArrayToHex(segmentInfoExtended.Stamp));
                                    }
                                    else if (readDisabled)
                                    {
                                        list.Add("ReadDisable", true.ToString());
                                    }
                                }

                                return list;
                            }
                    }

                    // LEGIC actions other than the two above leave the switch and end in the
                    // generic exception below.
                    break;
                    
                case "MifareDesfire":
                    return this._desfireCommand.GetMediaInformationExtended(request);
                    
                default:
                    throw new ArgumentException("Command not valid txp type");
            }

            throw new Exception("Action  is not a valid for LEGIC media");
        }

        /// <summary>
        /// Adds the security segment.
        /// </summary>
        /// <exception cref="System.Exception"></exception>
        public void AddSecurityMedia()
        {
            if (this._commandReader == null)
            {
                throw new NullReferenceException();
            }

            // A search with an empty stamp must succeed before AddMasterData is called. Both
            // failures are raised as plain Exception, and the returned record id is not used.
            if (!this._commandReader.SearchSegment(new byte[0]))
            {
                throw new Exception("No valid segment");
            }
            byte recordId;
            if (!this._commandReader.AddMasterData(out recordId))
            {
                throw new Exception("Error when adding security media");
            }
        }
        
        /// <summary>
        /// Verifies the uid.
        /// </summary>
        /// <param name="wantedUid">The wanted uid.</param>
        /// <param name="uid">The uid.</param>
        /// <returns>boolean</returns>
        private static bool VerifyUid(string wantedUid, string uid)
        {
            // An empty or null wanted UID accepts any card. Otherwise the strings must be equal
            // exactly, case included, so "0A0B" does not match "0a0b".
            return wantedUid == null || wantedUid.Length == 0 || wantedUid == uid;
        }

    }
}
