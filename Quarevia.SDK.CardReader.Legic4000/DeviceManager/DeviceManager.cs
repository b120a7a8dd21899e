/*
 * Drives a Legic 4000 card reader through its command set. Init checks the configuration, creates
 * the command set once, connects the DESFire and Mifare Classic helpers to it, and works out from
 * the configured media types which RF standards to poll. ReaderOpen opens the command set and
 * loads the firmware and activation data; ReaderStartSession and GetReaderInformation load them
 * again whenever the cached firmware version is null. ReaderStartSession polls each RF standard,
 * classifies every transponder found, selects it and matches it against the media configurations,
 * then records the media type and transponder of the first one that authenticates. Reads, writes,
 * structure updates and extended information then branch on that recorded media type: Legic
 * segments are handled here, while DESFire and Mifare Classic work goes to the helpers. Many
 * failures come back as a status on the returned object rather than as an exception.
 */
using System;
using System.Text;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Factories;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire;
using Quarevia.SDK.CardReader.Legic4000.MifareClassic;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.DeviceManager;
using Quarevia.SDK.CardReader.Commons.Structure.Parser;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Commons.ReaderData;
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.CardReader.Legic4000.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.Contracts.Access.DeviceAccess;

namespace Quarevia.SDK.CardReader.Legic4000.DeviceManager
{
    /// <summary>
    /// Class manager of legic 4000 card reader 
    /// </summary>
    public class DeviceManager : IDeviceManager
    {
        #region Members
        /// <summary>
        /// Used once, on the first Init, to build the command set; later Inits reuse the object it
        /// built.
        /// </summary>
        private readonly ICommandSetLegic4000Factory _commandSetLegic4000Factory;

        /// <summary>
        /// Handles DESFire authentication, reads, writes, structure updates and extended
        /// information; Init routes its traffic through the command set's Envelope.
        /// </summary>
        private readonly IDesfireCommand _desfireCommand;
        /// <summary>
        /// Handles Mifare Classic authentication, reads and writes; Init points it at the command
        /// set itself.
        /// </summary>
        private readonly IMifareClassicCommand _mifareClassicCommand;
        /// <summary>
        /// Turns the StructureData of a media type structure into the segment list that
        /// UpdateStructure adds or removes.
        /// </summary>
        private readonly ITxpDataSegmentListParser _dataSegmentListParser;
        /// <summary>
        /// Null until the first Init. Every public method except Init and the two information
        /// getters checks it and throws NullReferenceException while it is null.
        /// </summary>
        private ICommandSetLegic4000 _commandSetLegic4000;
        /// <summary>
        /// Media type of the authenticated transponder. Only StartSession sets it, and only on
        /// success; each ReaderStartSession clears it first. Reads, writes, structure updates and
        /// extended information branch on it, and an empty value makes them report
        /// ConfigurationError or throw.
        /// </summary>
        private string _sessionMediaType;
        /// <summary>
        /// Transponder recorded together with the session media type. UID reads use it, and so does
        /// AddSegment, to learn whether the card is on the Legic RF standard.
        /// </summary>
        private Txp2Data _sessionMediaTxp;
        /// <summary>
        /// Stored once Init's checks pass. Its media list drives RF polling, the Mifare Classic
        /// firmware check and matching per media type.
        /// </summary>
        private IReaderDeviceConfiguration _mediaReaderConfiguration;
        /// <summary>
        /// Starts empty, so before Init a ReaderStartSession polls nothing and returns an empty
        /// result.
        /// </summary>
        private RfStd[] _rfStdList = new RfStd[0];
        /// <summary>
        /// Null means the reader information is not loaded. UpdateReaderInformation sets it;
        /// ReaderClose and a failed query clear it; ReaderStartSession and GetReaderInformation
        /// reload it while it is null.
        /// </summary>
        private byte[] _firmwareVersion;
        /// <summary>
        /// Taken from the activation byte. When false, configured Mifare Classic media are refused
        /// and MifareClassic is left out of the supported media list.
        /// </summary>
        private bool _mifareClassicCommandsAvailable;
        /// <summary>
        /// Reader model from the version query; UpdateStructure refuses Legic structure changes
        /// when it is Sm4200.
        /// </summary>
        private ReaderType _readerType;
        #endregion

        #region Constructor
        /// <summary>
        /// Instance a new object card reader Legic 4000
        /// </summary>
        /// <param name="commandSetLegic4000Factory">The command set legic 4000 asociated</param>
        /// <param name="desfireCommand">The factory manager for mifare desfire</param>
        /// <param name="mifareClassicCommand">The object to manage mifare classic command</param>
        /// <param name="dataSegmentListParser">Object to parse the data segment list</param>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="commandSetLegic4000Factory"/>, <paramref name="desfireCommand"/>, <paramref name="mifareClassicCommand"/> or <paramref name="dataSegmentListParser"/> is null</exception>
        public DeviceManager(
            ICommandSetLegic4000Factory commandSetLegic4000Factory, 
            IDesfireCommand desfireCommand,
            IMifareClassicCommand mifareClassicCommand,
            ITxpDataSegmentListParser dataSegmentListParser)
        {
            // All four dependencies are required, checked in parameter order; the first null one
            // is reported.
            if (commandSetLegic4000Factory == null)
                throw new ArgumentNullException("commandSetLegic4000Factory");
            if (desfireCommand == null)
                throw new ArgumentNullException("desfireCommand");
            if (mifareClassicCommand == null)
                throw new ArgumentNullException("mifareClassicCommand");
            if (dataSegmentListParser == null)
                throw new ArgumentNullException("dataSegmentListParser");
            this._commandSetLegic4000Factory = commandSetLegic4000Factory;
            this._desfireCommand = desfireCommand;
            this._mifareClassicCommand = mifareClassicCommand;
            this._dataSegmentListParser = dataSegmentListParser;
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

            // Access must be an IDeviceAccess because it is cast to that type for the command set
            // below; the is test also turns down a null Access.
            if ((readerDeviceConfiguration.Access is IDeviceAccess) == false)
                throw new ArgumentException("No valid reader access configuration");

            // A null media list is refused here. An empty list passes and yields no RF standards
            // to poll.
            if (readerDeviceConfiguration.MediasConfiguration == null)
                throw new ArgumentException("No valid medias configuration");

            // Stored before the command set is touched, so UpdateReaderInformation and
            // StartSession read this configuration from now on.
            this._mediaReaderConfiguration = readerDeviceConfiguration;

            // The command set and the helper connections are made only once per DeviceManager. A
            // later Init closes the current connection and reuses the same object, so both helpers
            // keep talking through it.
            if (this._commandSetLegic4000 == null)
            {
                this._commandSetLegic4000 = this._commandSetLegic4000Factory.Create();
                // DESFire traffic goes through the command set's Envelope wrapped in
                // CommunicateWithMedia, while Mifare Classic calls the command set directly.
                this._desfireCommand.CommunicateCommand = new CommunicateWithMedia(this._commandSetLegic4000.Envelope);
                this._mifareClassicCommand.CommunicateCommand = this._commandSetLegic4000;
            }
            else
            {
                // Init on an existing command set closes it first, before it is initialised again
                // with the new access.
                this._commandSetLegic4000.Close();
            }

            // The RF list is rebuilt from the new configuration before the command set is
            // initialised with the new access.
            this._rfStdList = GetRfStd(readerDeviceConfiguration.MediasConfiguration);
            this._commandSetLegic4000.Init((IDeviceAccess)readerDeviceConfiguration.Access);
        }

        /// <summary>
        /// Maps the configured media types to the RF standards to poll, each at most once, in the
        /// fixed order Legic RF, ISO 14443A, ISO 15693. Example: MifareDesfire, LegicAdvant and
        /// LegicPrime set all three flags, so maxAccess is 3 and the result is {LegicRfStandard,
        /// Iso14443A, Iso15693}. MifareClassic alone gives {Iso14443A}. Unknown media names add
        /// nothing, and an empty list gives an empty array.
        /// </summary>
        private static RfStd[] GetRfStd(IMediaConfigurationList mediaConfigurationList)
        {
            bool legicAccess = false;
            bool iso144443Access = false;
            bool iso15693Access = false;
            int maxAccess = 0;

            for (int i = 0; i < mediaConfigurationList.Count; i++)
            {
                switch (mediaConfigurationList[i].MediaTypeName)
                {
                    case "MifareClassic":
                    case "MifareDesfire":
                        if (!iso144443Access)
                        {
                            maxAccess++;
                            iso144443Access = true;
                        }

                        break;

                    case "LegicPrime":
                        if (!legicAccess)
                        {
                            maxAccess++;
                            legicAccess = true;
                        }

                        break;

                    // StartSession recognises LegicAdvant on both ISO 14443A and ISO 15693, so
                    // this type turns on both standards. Each is counted only if it was not
                    // already set.
                    case "LegicAdvant":
                        if (!iso144443Access)
                        {
                            maxAccess++;
                            iso144443Access = true;
                        }

                        if (!iso15693Access)
                        {
                            maxAccess++;
                            iso15693Access = true;
                        }

                        break;
                }
            }

            // maxAccess equals the number of flags set, so index never passes the end of the
            // array. The order of these if blocks is the polling order used by ReaderStartSession.
            var result = new RfStd[maxAccess];
            int index = 0;
            if (legicAccess)
            {
                result[index] = RfStd.LegicRfStandard;
                index++;
            }

            if (iso144443Access)
            {
                result[index] = RfStd.Iso14443A;
                index++;
            }

            if (iso15693Access)
            {
                result[index] = RfStd.Iso15693;
            }

            return result;
        }

        /// <summary>
        /// Open session with reader
        /// </summary>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        /// <exception cref="T:Quarevia.SDK.CardReader.Contracts.Exceptions.FirmwareObsoleteException">Exception only if the media to manage are MifareClassic and the firmware doesn't support it</exception>
        public void ReaderOpen()
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();


            // Must be opened before any query; UpdateReaderInformation sends its first commands
            // right after.
            this._commandSetLegic4000.Open();

            // Loading versions right after Open means a configuration that needs Mifare Classic,
            // on a reader without it, fails here with FirmwareObsoleteException before any session
            // starts.
            UpdateReaderInformation();
        }

        /// <summary>
        /// Asks the reader for its type, firmware version and Mifare Classic activation byte, then
        /// checks the configured media against that activation. The activation byte is read only if
        /// the version query succeeds, and the out arguments write straight into the fields.
        /// </summary>
        private void UpdateReaderInformation()
        {
            bool getVersionsResult = false;
            if (this._commandSetLegic4000.GetIdbVersions(out this._readerType, out this._firmwareVersion) &&
                this._commandSetLegic4000.GetIdbActivationByte(out this._mifareClassicCommandsAvailable))
            {
                getVersionsResult = true;
            }

            // If either query fails, the version is cleared so later calls retry, and Mifare
            // Classic counts as unavailable. _readerType keeps whatever the version call wrote.
            if (!getVersionsResult)
            {
                this._firmwareVersion = null;
                this._mifareClassicCommandsAvailable = false;
                return;
            }

            // The version stays set when this throws, so ReaderStartSession and
            // GetReaderInformation do not run the check again until ReaderClose or a failed query
            // clears it.
            if (this._mifareClassicCommandsAvailable == false &&
                this._mediaReaderConfiguration.MediasConfiguration != null)
            {
                for (int i = 0; i < this._mediaReaderConfiguration.MediasConfiguration.Count; i++)
                {
                    string mediaType = this._mediaReaderConfiguration.MediasConfiguration[i].MediaTypeName;

                    if (mediaType == "MifareClassic")
                    {
                        throw new FirmwareObsoleteException("Only version 4x00M can managed Mifare classic media");
                    }
                }
            }
        }

        /// <summary>
        /// Close session with reader
        /// </summary>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        public void ReaderClose()
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();
            
            this._commandSetLegic4000.Close();
            // Clearing the version makes the next session start or information request query the
            // reader again.
            this._firmwareVersion = null;
        }

        /// <summary>
        /// Monitors the RF signal and reports the status as soon as a Transporter is placed into the field.
        /// Manages certified data communications after the Transporter has been selected.
        /// </summary>
        /// <param name="uid">Read only the media specified</param>
        /// <returns>
        /// Found media
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        public IMediaInformation ReaderStartSession(string uid)
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();

            // Reloads the information if Open's query failed or the reader was closed; that means
            // FirmwareObsoleteException can also be thrown here.
            if (this._firmwareVersion == null)
                UpdateReaderInformation();

            // Cleared first, so a search that authenticates nothing leaves no earlier session type
            // behind for reads and writes.
            this._sessionMediaType = string.Empty;
            var mediaInformationList = new ObjectList();
            // Each RF standard adds exactly one entry, so index r in the list matches the standard
            // polled. The first authenticated result ends the search, and later standards are not
            // polled.
            for (int r = 0; r < this._rfStdList.Length; r++)
            {
                // SearchTxp2 lists the transponders found on one standard; StartSession turns that
                // list into a single result.
                mediaInformationList.Add(StartSession(this._commandSetLegic4000.SearchTxp2(this._rfStdList[r]), uid));

                if (mediaInformationList[r] != null && ((IMediaInformation)mediaInformationList[r]).Authenticate)
                    return (IMediaInformation)mediaInformationList[r];
            }

            // If nothing authenticated, the first result in polling order with a non-empty
            // MediaTechnology is returned; otherwise an empty, unauthenticated result is returned.
            for (int r = 0; r < this._rfStdList.Length; r++)
            {
                if (mediaInformationList[r] != null && ((IMediaInformation)mediaInformationList[r]).MediaTechnology != string.Empty)
                    return (IMediaInformation)mediaInformationList[r];
            }

            return new MediaInformation(string.Empty, string.Empty, false, null, null);
        }

        /// <summary>
        /// Compares bytes with value from the last byte backwards. Each byte is checked against the
        /// low eight bits of value, which is then shifted right by eight. Example: {0x12, 0x34}
        /// against 0x1234 checks 0x34 with 0x34, then 0x12 with 0x12, and returns true. With fewer
        /// than four bytes, the higher bytes of value are never checked; with more, each extra
        /// leading byte is checked against whatever remains after the shifts.
        /// </summary>
        private bool Compare(byte[] bytes, int value)
        {
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (bytes[i] != (value & 0xFF))
                {
                    return false;
                }

                value >>= 8;
            }

            return true;
        }

        /// <summary>
        /// Classifies each transponder found on one RF standard, selects it on the reader and
        /// matches it against every configuration of its media type, collecting those that succeed.
        /// The first transponder with at least one success is returned at once and recorded as the
        /// session media. Otherwise the result of the last transponder that got past classification
        /// and the UID filter is returned, or an empty result.
        /// </summary>
        private IMediaInformation StartSession(IObjectList txpList, string uid)
        {
            MediaInformation session = null;
            // The byte index j is also the transponder number passed to SelectTxp.
            for (byte j = 0; j < txpList.Count; j++)
            {
                var txp = (Txp2Data)txpList[j];
                // Records whether this transponder is already selected, in LegicFs or transparent
                // mode, so later configurations reuse that selection instead of selecting again.
                bool selectReaderTransparentModeOk = false;

                try
                {
                    string media;
                    // The RF standard sets the media type. Only ISO 14443A needs a card command to
                    // tell LegicAdvant apart from DESFire and Mifare Classic.
                    switch (txp.RfStd)
                    {
                        case RfStd.LegicRfStandard:
                            media = "LegicPrime";
                            break;
                        case RfStd.Iso14443A:
                            {
                                TxpType type;
                                // A successful LegicFs selection at S212 counts as LegicAdvant and
                                // leaves the card selected. The SAK and ATS tests run only when it
                                // fails.
                                if (this._commandSetLegic4000.SelectTxp(txp.RfStd, j, SelectTxpMode.LegicFs, TxpSpeed.S212, out type))
                                {
                                    selectReaderTransparentModeOk = true;
                                    media = "LegicAdvant";
                                }
                                else if (txp.Sak == 0x20 &&
                                         this.Compare(txp.Ats, 0x75778102))
                                {
                                    // Reached when SAK is 0x20 and Compare matches the ATS against
                                    // 0x75778102.
                                    media = "MifareDesfire";
                                }
                                else if (txp.Sak == 0x88 || txp.Sak == 0x08)
                                {
                                    //MifareClassic
                                    media = "MifareClassic";
                                }
                                else
                                {
                                    // Any other ISO 14443A card gets an empty media type. No case
                                    // below matches it, so it is reported unauthenticated with its
                                    // serial number.
                                    media = string.Empty;
                                }
                            }

                            break;
                        case RfStd.Iso15693:
                            // ISO 15693 cards count as LegicAdvant without being selected yet; the
                            // LegicAdvant case below selects them.
                            media = "LegicAdvant";
                            break;
                        default:
                            // This is not a ReadCardException, so it leaves the loop and
                            // ReaderStartSession.
                            throw new NotSupportedException("txp.RfStd");
                    }

                    // With no media list, the transponder is classified but produces no result.
                    if (this._mediaReaderConfiguration.MediasConfiguration != null)
                    {
                        bool authenticated = false;
                        // Starts as the hex of the raw UID; the DESFire and LegicPrime cases may
                        // replace it before it is stored.
                        string serialNumber = ConvertString.ByteArrayToHex(txp.Uid);

                        // Holds only the configurations that succeeded for this transponder, and
                        // is passed into the result.
                        var mediaConfiguration = new MediaConfigurationList(new IMediaConfiguration[]{});
                        // Each case walks only the configurations of this media type. A continue
                        // inside an inner loop moves on to the next configuration; one outside it
                        // moves on to the next transponder.
                        switch (media)
                        {
                            case "MifareClassic":
                                // This continue is outside the inner loop, so it skips the whole
                                // transponder and leaves session as it was; a card that fails the
                                // UID filter is not reported.
                                if (VerifyUid(uid, serialNumber) == false)
                                    continue;

                                {
                                    for (int i = 0; i < this._mediaReaderConfiguration.MediasConfiguration.Count; i++)
                                    {
                                        if (this._mediaReaderConfiguration.MediasConfiguration[i].MediaTypeName != media)
                                            continue;

                                        // Mifare Classic is selected in transparent mode at S106
                                        // once. A failed selection skips only this configuration,
                                        // and the next one tries again.
                                        if (!selectReaderTransparentModeOk)
                                        {
                                            TxpType type2;
                                            if (!this._commandSetLegic4000.SelectTxp(txp.RfStd, j, SelectTxpMode.Transparent, TxpSpeed.S106, out type2))
                                                continue;

                                            selectReaderTransparentModeOk = true;
                                        }

                                        // Every matching configuration is tried, so one card can
                                        // authenticate several and all of them go into
                                        // mediaConfiguration.
                                        if (this._mifareClassicCommand.Authentification(this._mediaReaderConfiguration.MediasConfiguration[i].Parameters))
                                        {
                                            // The session fields end up holding the last
                                            // configuration that authenticated; the transponder is
                                            // the same for all of them.
                                            this._sessionMediaType = media;
                                            this._sessionMediaTxp = txp;
                                            authenticated = true;
                                            mediaConfiguration.Add(this._mediaReaderConfiguration.MediasConfiguration[i]);
                                        }
                                    }
                                }
                                break;

                            case "MifareDesfire":
                                {
                                    var dataSegmentList = new StringList();
                                    for (int i = 0; i < this._mediaReaderConfiguration.MediasConfiguration.Count; i++)
                                    {
                                        if (this._mediaReaderConfiguration.MediasConfiguration[i].MediaTypeName != media)
                                            continue;

                                        TxpType type2;
                                        // Selected in transparent mode at S212 on the first
                                        // matching configuration; if that fails, the next
                                        // configuration tries again.
                                        if (!(selectReaderTransparentModeOk ||
                                              this._commandSetLegic4000.SelectTxp(txp.RfStd, j, SelectTxpMode.Transparent, TxpSpeed.S212, out type2)))
                                            continue;
                                        selectReaderTransparentModeOk = true;

                                        // Authentication may rewrite serialNumber through ref, and
                                        // the UID filter then compares that rewritten value. For
                                        // DESFire, filtering happens only after authentication.
                                        if (this._desfireCommand.AuthenticationAnUid(
                                            this._mediaReaderConfiguration.MediasConfiguration[i].Parameters,
                                            ref serialNumber,
                                            dataSegmentList) &&
                                            VerifyUid(uid, serialNumber))
                                        {
                                            this._sessionMediaType = media;
                                            this._sessionMediaTxp = txp;
                                            authenticated = true;
                                            mediaConfiguration.Add(this._mediaReaderConfiguration.MediasConfiguration[i]);
                                        }
                                    }
                                }

                                break;

                            case "LegicPrime":
                                for (int i = 0; i < this._mediaReaderConfiguration.MediasConfiguration.Count; i++)
                                {
                                    if (this._mediaReaderConfiguration.MediasConfiguration[i].MediaTypeName != media)
                                        continue;

                                    TxpType type2;
                                    // If the LegicFs selection fails, media is cleared. Every
                                    // remaining configuration then fails the type test, so the
                                    // transponder is reported unauthenticated with an empty media
                                    // type.
                                    if (!selectReaderTransparentModeOk &&
                                        !this._commandSetLegic4000.SelectTxp(txp.RfStd, j, SelectTxpMode.LegicFs, TxpSpeed.S212, out type2))
                                    {
                                        media = string.Empty;
                                        continue;
                                    }

                                    // For a 4-byte UID after a fresh selection, the serial number
                                    // is the UID in reverse byte order: {0x01, 0x02, 0x03, 0x04}
                                    // becomes the hex of 04 03 02 01. This reversed value is what
                                    // the UID filter compares and what is reported.
                                    if (!selectReaderTransparentModeOk && txp.Uid.Length == 4)
                                    {
                                        serialNumber = ConvertString.ByteArrayToHex(new byte[] { txp.Uid[3], txp.Uid[2], txp.Uid[1], txp.Uid[0] });
                                    }

                                    // Here the UID filter is applied per configuration. The card
                                    // is marked selected only after a UID match, so a miss makes
                                    // the next configuration select again.
                                    if (VerifyUid(uid, serialNumber))
                                    {
                                        this._sessionMediaType = media;
                                        this._sessionMediaTxp = txp;
                                        authenticated = true;
                                        mediaConfiguration.Add(this._mediaReaderConfiguration.MediasConfiguration[i]);
                                        // Marking the card selected lets later LegicPrime
                                        // configurations skip both the selection and the reversal,
                                        // reusing the serial number already built.
                                        selectReaderTransparentModeOk = true;
                                    }
                                }

                                break;

                            case "LegicAdvant":
                                // LegicAdvant is filtered on the hex of the raw UID before any
                                // selection; a miss skips the transponder, as for Mifare Classic.
                                if (VerifyUid(uid, serialNumber) == false)
                                    continue;

                                for (int i = 0; i < this._mediaReaderConfiguration.MediasConfiguration.Count; i++)
                                {
                                    if (this._mediaReaderConfiguration.MediasConfiguration[i].MediaTypeName != media)
                                        continue;

                                    // A card already selected by the ISO 14443A LegicFs probe
                                    // needs no further command and authenticates every matching
                                    // configuration.
                                    if (selectReaderTransparentModeOk)
                                    {
                                        this._sessionMediaType = media;
                                        this._sessionMediaTxp = txp;
                                        authenticated = true;
                                        mediaConfiguration.Add(this._mediaReaderConfiguration.MediasConfiguration[i]);
                                        continue;
                                    }

                                    TxpType type2;
                                    // ISO 15693 cards are selected here. A failure clears media,
                                    // so later configurations stop matching, as in LegicPrime.
                                    if (this._commandSetLegic4000.SelectTxp(txp.RfStd, j, SelectTxpMode.LegicFs, TxpSpeed.S212, out type2))
                                    {
                                        this._sessionMediaType = media;
                                        this._sessionMediaTxp = txp;
                                        authenticated = true;
                                        mediaConfiguration.Add(this._mediaReaderConfiguration.MediasConfiguration[i]);
                                        selectReaderTransparentModeOk = true;
                                    }
                                    else
                                    {
                                        media = string.Empty;
                                    }
                                }

                                break;
                        }

                        // Built for every transponder that reaches this point, including
                        // unauthenticated ones. Each later such transponder replaces it, so the
                        // last one wins when none authenticates.
                        session = new MediaInformation(serialNumber, media, authenticated, null, mediaConfiguration);

                        if (authenticated)
                        {
                            return session;
                        }
                    }
                }
                catch (ReadCardException)
                {
                    // it doesn't matter if there is an exception. We will try the next lttx
                }
            }

            if (session != null)
                return session;

            return new MediaInformation(string.Empty, string.Empty, false, null, null);
        }

        /// <summary>
        /// A null or empty wanted UID accepts any card. Otherwise the two strings must match
        /// exactly, case included, so "04A1" does not match "04a1".
        /// </summary>
        private static bool VerifyUid(string wantedUid, string uid)
        {
            return wantedUid == null || wantedUid.Length == 0 || wantedUid == uid;
        }

        /// <summary>
        /// Has to be called when finished completely with operations with the device.
        /// </summary>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        public void ReaderFinishSession()
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();

            ApplState currentState;
            // Puts the reader's application state back to Idle and ignores the state it reports.
            // _sessionMediaType is left as it was.
            this._commandSetLegic4000.ApplState(SubCmd.Idle, out currentState);
        }

        /// <summary>
        /// Reads data from the media, data length is defined by parameter value.
        /// </summary>
        /// <param name="mediaDataToRead">Action <c>MediaData</c> to read</param>
        /// <returns>
        /// Action <c>MediaData</c> read
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        /// <remarks><c>MediaData.Status</c> has to be <c>Ok</c> to check the <c>MediaData.Value</c> field</remarks>
        public IMediaData ReaderReadData(IMediaData mediaDataToRead)
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();

            // Missing request parts return ConfigurationError with only Action and Status set,
            // since there is no name to echo.
            if (mediaDataToRead == null ||
                mediaDataToRead.MediaTypeDatas == null ||
                mediaDataToRead.Name == string.Empty)
            {
                return new MediaData
                {
                    Action = MediaAction.Read,
                    Status = MediaActionStatus.ConfigurationError
                };
            }

            IMediaTypeDataList mediaTypeDataList = mediaDataToRead.MediaTypeDatas;

            try
            {
                switch (this._sessionMediaType)
                {
                    case "LegicAdvant":
                    case "LegicPrime":
                        {
                            // Filled from the configuration entry of the session media. Its
                            // DataKind decides between a segment read and a UID answer.
                            var mediaDataLegic = new MediaDataLegic();
                            try
                            {
                                bool found = false;
                                // Only the first MediaTypeData whose Name equals the session media
                                // type is used; later entries are ignored.
                                for (int i = 0; i < mediaTypeDataList.Count; i++)
                                {
                                    if (mediaTypeDataList[i].Name != this._sessionMediaType)
                                        continue;

                                    mediaDataLegic.Length = mediaTypeDataList[i].Length;
                                    IParameterList parameterList = mediaTypeDataList[i].Parameters;

                                    try
                                    {
                                        // An unknown DataKind, or one whose lookup throws
                                        // ConfigurationException, falls back to segment data. Only
                                        // Uid and UidWithChecksum return the card UID.
                                        switch (parameterList["DataKind"])
                                        {
                                            case "SegmentData":
                                                SetSegmentDataParameter(mediaDataLegic, parameterList);
                                                break;

                                            case "Uid":
                                                mediaDataLegic.DataKind = MediaDataKind.Uid;
                                                break;

                                            case "UidWithChecksum":
                                                mediaDataLegic.DataKind = MediaDataKind.UidWithChecksum;
                                                break;

                                            default:
                                                // get segment data
                                                SetSegmentDataParameter(mediaDataLegic, parameterList);
                                                break;
                                        }
                                    }
                                    catch (ConfigurationException)
                                    {
                                        // get segment data
                                        SetSegmentDataParameter(mediaDataLegic, parameterList);
                                    }

                                    found = true;
                                    break;
                                }

                                if (!found)
                                {
                                    return new MediaData
                                                {
                                                    Action = mediaDataToRead.Action, 
                                                    Name = mediaDataToRead.Name, 
                                                    MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                                    Status = MediaActionStatus.ConfigurationError, 
                                                    Value = new byte[] { }
                                                };
                                }
                            }
                            catch (Exception)
                            {
                                // Any other failure while reading the configuration, such as a
                                // non-numeric Address in SetSegmentDataParameter, becomes
                                // ConfigurationError.
                                return new MediaData
                                            {
                                                Action = mediaDataToRead.Action, 
                                                Name = mediaDataToRead.Name, 
                                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                                Status = MediaActionStatus.ConfigurationError, 
                                                Value = new byte[] { }
                                            };
                            }

                            IMediaData result;
                            switch (mediaDataLegic.DataKind)
                            {
                                case MediaDataKind.SegmentData:
                                    {
                                        byte[] datas;
                                        int address = mediaDataLegic.Address;
                                        // On LegicPrime the address is moved past the stamp:
                                        // Address 2 with a 3-byte stamp reads from 5. LegicAdvant
                                        // uses the address unchanged.
                                        if (this._sessionMediaType == "LegicPrime")
                                        {
                                            address = mediaDataLegic.Address + mediaDataLegic.Stamp.Length;
                                        }

                                        // The segment must first be found by its stamp, and then
                                        // the read must succeed; if either fails the result is
                                        // MediaCardDataNotFound.
                                        if (this._commandSetLegic4000.SearchSegment(mediaDataLegic.Stamp) &&
                                            this._commandSetLegic4000.Read(address, mediaDataLegic.Length, out datas))
                                        {
                                            result = new MediaData
                                            {
                                                Action = mediaDataToRead.Action,
                                                Name = mediaDataToRead.Name,
                                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas,
                                                Status = MediaActionStatus.NoError,
                                                Value = datas
                                            };
                                        }
                                        else
                                        {
                                            result = new MediaData
                                                        {
                                                            Action = mediaDataToRead.Action, 
                                                            Name = mediaDataToRead.Name, 
                                                            MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                                            Status = MediaActionStatus.MediaCardDataNotFound, 
                                                            Value = new byte[] { }
                                                        };
                                        }
                                    }
                                    break;

                                case MediaDataKind.Uid:
                                case MediaDataKind.UidWithChecksum:
                                    byte[] uidData;
                                    // Only LegicPrime with UidWithChecksum builds five bytes: the
                                    // first four UID bytes in reverse order, then the Mcc byte.
                                    // UID {0x01, 0x02, 0x03, 0x04} gives {0x04, 0x03, 0x02, 0x01,
                                    // Mcc}. LegicAdvant returns the raw UID for both kinds.
                                    if (this._sessionMediaType == "LegicPrime" &&
                                        mediaDataLegic.DataKind == MediaDataKind.UidWithChecksum)
                                    {
                                        uidData = new byte[]
                                                         {
                                                             this._sessionMediaTxp.Uid[3], 
                                                             this._sessionMediaTxp.Uid[2], 
                                                             this._sessionMediaTxp.Uid[1], 
                                                             this._sessionMediaTxp.Uid[0], (byte)this._sessionMediaTxp.Mcc
                                                         };
                                    }
                                    else
                                    {
                                        uidData = this._sessionMediaTxp.Uid;
                                    }
                                    result = new MediaData
                                                {
                                                    Action = mediaDataToRead.Action, 
                                                    Name = mediaDataToRead.Name, 
                                                    MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                                    Status = MediaActionStatus.NoError, 
                                                    Value = uidData
                                                };
                                    break;

                                default:
                                    result = new MediaData
                                                {
                                                    Action = mediaDataToRead.Action, 
                                                    Name = mediaDataToRead.Name, 
                                                    MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                                    Status = MediaActionStatus.ConfigurationError, 
                                                    Value = new byte[] { }
                                                };

                                    break;
                            }

                            return result;
                        }

                    case "MifareDesfire":
                        // DESFire and Mifare Classic reads are passed unchanged to their helpers,
                        // which talk through the command set as connected in Init.
                        return this._desfireCommand.ReadData(mediaDataToRead);

                    case "MifareClassic":
                        return this._mifareClassicCommand.ReadData(mediaDataToRead);

                    default:
                        return new MediaData
                                {
                                    Action = mediaDataToRead.Action, 
                                    Name = mediaDataToRead.Name, 
                                    MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                    Status = MediaActionStatus.ConfigurationError, 
                                    Value = new byte[] { }
                                };
                }

            }
            catch (SecurityReaderException)
            {
                // A SecurityReaderException from the Legic path or from either helper becomes
                // SecurityError; other exceptions from the card calls reach the caller.
                return new MediaData
                            {
                                Action = mediaDataToRead.Action, 
                                Name = mediaDataToRead.Name, 
                                MediaTypeDatas = mediaDataToRead.MediaTypeDatas, 
                                Status = MediaActionStatus.SecurityError, 
                                Value = new byte[] { }
                            };
            }
        }

        /// <summary>
        /// Write data in the media
        /// </summary>
        /// <param name="mediaDataToWrite">Action <c>MediaData</c> to write</param>
        /// <returns>
        /// Action <c>MediaData</c> written
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        /// <remarks><c>MediaData.Status</c> has to be <c>Ok</c> to ensure the data is written</remarks>
        public IMediaData ReaderWriteData(IMediaData mediaDataToWrite)
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();
            if (mediaDataToWrite == null ||
                mediaDataToWrite.MediaTypeDatas == null ||
                mediaDataToWrite.Name == string.Empty)
            {
                // Missing request parts return ConfigurationError with only Action and Status set,
                // as in ReaderReadData.
                return new MediaData
                {
                    Action = MediaAction.Write,
                    Status = MediaActionStatus.ConfigurationError
                };
            }

            // A null value is refused as DataFormatInvalid. An empty array passes this check and
            // is then held to the configured length.
            if (mediaDataToWrite.Value == null)
            {
                return new MediaData
                            {
                                Action = mediaDataToWrite.Action, 
                                Name = mediaDataToWrite.Name, 
                                MediaTypeDatas = mediaDataToWrite.MediaTypeDatas, 
                                Status = MediaActionStatus.DataFormatInvalid, 
                                Value = new byte[] { }
                            };
            }

            IMediaTypeDataList mediaTypeDataList = mediaDataToWrite.MediaTypeDatas;

            var mediaDataLegic = new MediaDataLegic();
            try
            {
                switch (this._sessionMediaType)
                {
                    case "LegicAdvant":
                    case "LegicPrime":
                        try
                        {
                            bool found = false;
                            for (int i = 0; i < mediaTypeDataList.Count; i++)
                            {
                                if (mediaTypeDataList[i].Name != this._sessionMediaType)
                                    continue;

                                mediaDataLegic.Length = mediaTypeDataList[i].Length;
                                IParameterList parameterList = mediaTypeDataList[i].Parameters;

                                // Writes need both Stamp and Address, with no DataKind fallback;
                                // an exception from either conversion ends in the catch below as
                                // ConfigurationError.
                                mediaDataLegic.Stamp = ConvertString.HexToByteArray(parameterList["Stamp"]);
                                mediaDataLegic.Address = Convert.ToInt32(parameterList["Address"]);

                                
                                // The value must be exactly the configured length, whether shorter
                                // or longer: Length 16 with 8 bytes of data returns
                                // ExcessiveLength.
                                if (mediaDataLegic.Length != mediaDataToWrite.Value.Length)
                                {
                                    return new MediaData
                                                {
                                                    Action = mediaDataToWrite.Action, 
                                                    Name = mediaDataToWrite.Name, 
                                                    MediaTypeDatas = mediaDataToWrite.MediaTypeDatas, 
                                                    Status = MediaActionStatus.ExcessiveLength, 
                                                    Value = new byte[] { }
                                                };
                                }
                                found = true;
                                break;
                            }

                            if (!found)
                            {
                                return new MediaData
                                            {
                                                Action = mediaDataToWrite.Action, 
                                                Name = mediaDataToWrite.Name, 
                                                MediaTypeDatas = mediaDataToWrite.MediaTypeDatas, 
                                                Status = MediaActionStatus.ConfigurationError, 
                                                Value = new byte[] { }
                                            };
                            }
                        }
                        catch (Exception)
                        {
                            // if the configuration is not valid
                            // we assume it will not work
                            return new MediaData
                                        {
                                            Action = mediaDataToWrite.Action, 
                                            Name = mediaDataToWrite.Name, 
                                            MediaTypeDatas = mediaDataToWrite.MediaTypeDatas, 
                                            Status = MediaActionStatus.ConfigurationError, 
                                            Value = new byte[] { }
                                        };
                        }

                        // Only the Legic types leave the switch; every other case has already
                        // returned.
                        break;

                    case "MifareDesfire":
                        return this._desfireCommand.WriteData(mediaDataToWrite);

                    case "MifareClassic":
                        return this._mifareClassicCommand.WriteData(mediaDataToWrite);

                    default:
                        // Unlike the read path, error results here echo the caller's value.
                        return new MediaData
                                    {
                                        Action = mediaDataToWrite.Action, 
                                        Name = mediaDataToWrite.Name, 
                                        MediaTypeDatas = mediaDataToWrite.MediaTypeDatas, 
                                        Status = MediaActionStatus.ConfigurationError, 
                                        Value = mediaDataToWrite.Value
                                    };
                }

                byte[] datas = mediaDataToWrite.Value;

                // The segment must first be found by its stamp. If it is not found the result is
                // MediaCardDataNotFound; if the write fails the result is CommunicationError.
                if (this._commandSetLegic4000.SearchSegment(mediaDataLegic.Stamp))
                {
                    int address = mediaDataLegic.Address;
                    // The same LegicPrime stamp offset as in ReaderReadData, so a read and a write
                    // with one configuration address the same bytes.
                    if (this._sessionMediaType == "LegicPrime")
                    {
                        address = mediaDataLegic.Address + mediaDataLegic.Stamp.Length;
                    }

                    if (this._commandSetLegic4000.Write(address, datas))
                    {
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

                return new MediaData
                            {
                                Action = mediaDataToWrite.Action, 
                                Name = mediaDataToWrite.Name, 
                                MediaTypeDatas = mediaDataToWrite.MediaTypeDatas, 
                                Status = MediaActionStatus.MediaCardDataNotFound, 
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
        /// Gets static read-only device information.
        /// </summary>
        /// <returns>
        /// <see cref="T:Quarevia.SDK.CardReader.Commons.ReaderData.ReaderInformation"/> read
        /// </returns>
        public IReaderInformation GetReaderInformation()
        {
            // The reload failures caught below are swallowed so the information can still be
            // returned, with an empty firmware string; other exceptions reach the caller.
            if (this._firmwareVersion == null)
            {
                try
                {
                    UpdateReaderInformation();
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

            var readerInformation = new ReaderInformation();

            var firmware = new StringBuilder();
            // Firmware bytes are written in decimal and joined by dots: {4, 2, 1} becomes "4.2.1".
            // A null version gives an empty string.
            if (this._firmwareVersion != null)
            {
                for (int i = 0; i < this._firmwareVersion.Length; i++)
                {
                    if (firmware.Length != 0)
                        firmware.Append(".");

                    firmware.Append(this._firmwareVersion[i]);
                }
            }

            readerInformation.Configuration = this._mediaReaderConfiguration;
            readerInformation.Firmware = firmware.ToString();
            readerInformation.MediasTypeSupported = new StringList();
            // LegicAdvant, LegicPrime and MifareDesfire are always listed; MifareClassic only when
            // the last activation byte read allowed it.
            readerInformation.MediasTypeSupported.Add("LegicAdvant");
            readerInformation.MediasTypeSupported.Add("LegicPrime");
            readerInformation.MediasTypeSupported.Add("MifareDesfire");
            if (this._mifareClassicCommandsAvailable)
            {
                readerInformation.MediasTypeSupported.Add("MifareClassic");
            }

            // Information is always an empty list here.
            readerInformation.Information = new ParameterList();

            return readerInformation;
        }

        /// <summary>
        /// Gets static read-only SDK device information.
        /// </summary>
        /// <returns>
        /// <see cref="T:Quarevia.SDK.CardReader.Legic4000.ReaderData.ReaderSdkInformation"/> read
        /// </returns>
        public IReaderSdkInformation GetReaderSdkInformation()
        {
            // A new SDK information object on each call; no reader state is read.
            return new ReaderData.ReaderSdkInformation();
        }

        /// <summary>
        /// Write structure of the media
        /// </summary>
        /// <param name="mediaStructure">Action <c>MediaStructure</c> to write</param>
        /// <returns>
        /// Action <c>MediaStructure</c> written
        /// </returns>
        /// <exception cref="T:System.NullReferenceException">CommandSetLegic is null</exception>
        /// <exception cref="T:Quarevia.SDK.CardReader.Contracts.Exceptions.FirmwareObsoleteException">Legic 4200 cannot not update structure</exception>
        /// <remarks><c>MediaDataStructure.Status</c> has to be <c>Ok</c> to ensure the MediaData.Value is written</remarks>
        public IMediaStructure UpdateStructure(IMediaStructure mediaStructure)
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();
            // Missing request parts return ConfigurationError with an empty name and the Add
            // action, since the request has none to echo.
            if (mediaStructure == null ||
                mediaStructure.MediaTypeStructures == null ||
                mediaStructure.Name == string.Empty)
            {
                return new MediaStructure(
                    string.Empty,
                    MediaStructureAction.Add,
                    null,
                    MediaActionStatus.ConfigurationError);
            }

            IMediaTypeStructureList mediaTypeStructureList = mediaStructure.MediaTypeStructures;

            try
            {
                switch (this._sessionMediaType)
                {
                    case "LegicAdvant":
                    case "LegicPrime":
                        // On an Sm4200 reader this throws FirmwareObsoleteException. The
                        // SecurityReaderException catch does not take it, so it reaches the
                        // caller.
                        if (this._readerType == ReaderType.Sm4200)
                        {
                            throw new FirmwareObsoleteException("Legic 4200 cannot not update structure");
                        }

                        break;

                    case "MifareDesfire":
                        return this._desfireCommand.UpdateStructure(mediaStructure);

                    case "MifareClassic":
                        // Mifare Classic structures are not changed through this class and always
                        // report ConfigurationError.
                        return new MediaStructure(
                            mediaStructure.Name,
                            mediaStructure.Action,
                            mediaStructure.MediaTypeStructures,
                            MediaActionStatus.ConfigurationError);

                    default:
                        return new MediaStructure(
                            mediaStructure.Name,
                            mediaStructure.Action,
                            mediaStructure.MediaTypeStructures,
                            MediaActionStatus.ConfigurationError);
                }

                TxpDataSegmentList dataSegmentList = null;

                try
                {
                    bool found = false;
                    // Only the first MediaTypeStructure named after the session media type is
                    // parsed; a missing entry or a parser exception gives ConfigurationError.
                    for (int i = 0; i < mediaTypeStructureList.Count; i++)
                    {
                        if (mediaTypeStructureList[i].Name != this._sessionMediaType)
                            continue;
                        byte[] structureData = mediaTypeStructureList[i].StructureData;
                        dataSegmentList = this._dataSegmentListParser.Parse(structureData);
                        found = true;
                        break;
                    }
                    if (!found)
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
                    return new MediaStructure(
                        mediaStructure.Name,
                        mediaStructure.Action,
                        mediaStructure.MediaTypeStructures,
                        MediaActionStatus.ConfigurationError);
                }
                
                // Segments are handled in list order and nothing is rolled back: when one fails,
                // those already added or removed stay that way. An empty list returns NoError for
                // any action.
                for (int i = 0; i < dataSegmentList.Count; i++)
                {
                    switch (mediaStructure.Action)
                    {
                        case MediaStructureAction.Add:
                            {
                                int segmentNumber;
                                // An add is skipped when SearchSegment finds the stamp. Otherwise
                                // AddSegment is told whether the session card is on the Legic RF
                                // standard, and a failure reports ExcessiveLength.
                                if (!this._commandSetLegic4000.SearchSegment(dataSegmentList[i].Stamp) &&
                                    !this._commandSetLegic4000.AddSegment(
                                        dataSegmentList[i],
                                        this._sessionMediaTxp.RfStd == RfStd.LegicRfStandard, out segmentNumber))
                                {
                                    return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.ExcessiveLength);
                                }
                            }
                            break;

                        case MediaStructureAction.Delete:
                            // The result of RemoveSegment is not checked, so a delete reports
                            // NoError whatever it returned.
                            this._commandSetLegic4000.RemoveSegment(dataSegmentList[i].Stamp);
                            break;

                        default:
                            // Any action other than Add or Delete is refused at the first segment.
                            return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.ConfigurationError);
                    }
                }

                return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.NoError);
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

        /// <summary>
        /// Sets DataKind to SegmentData before parsing, then reads Stamp as hex and Address with
        /// Convert.ToInt32. Any exception goes to the caller's catch, which turns it into
        /// ConfigurationError.
        /// </summary>
        private static void SetSegmentDataParameter(MediaDataLegic mediaDataLegic, IParameterList parameters)
        {
            mediaDataLegic.DataKind = MediaDataKind.SegmentData;

            // get segment data
            mediaDataLegic.Stamp = ConvertString.HexToByteArray(parameters["Stamp"]);
            mediaDataLegic.Address = Convert.ToInt32(parameters["Address"]);
        }

        /// <summary>
        /// Answers structure queries for Legic sessions from the reader's segment information and
        /// passes DESFire requests to the DESFire helper. Any other session type, including Mifare
        /// Classic and no session at all, throws ArgumentException.
        /// </summary>
        public IParameterList GetMediaInformationExtended(IMediaInformationRequest request)
        {
            if (this._commandSetLegic4000 == null)
                throw new NullReferenceException();
            switch (this._sessionMediaType)
            {
                case "LegicAdvant":
                case "LegicPrime":
                    switch (request.Action)
                    {
                        case MediaInformationAction.StructureList:
                            {
                                var parameterList = new ParameterList();
                                InfoTag info;
                                // Counts up from segment 0 and stops at the first index where
                                // GetInfo fails; with three segments the list is Segment0=0,
                                // Segment1=1, Segment2=2.
                                for (byte i = 0; this._commandSetLegic4000.GetInfo(InfoParameter.SegmentInfo, i, out info); i++)
                                    parameterList.Add("Segment" + i, i.ToString());

                                return parameterList;
                            }

                        case MediaInformationAction.StructureSettings:
                            {
                                // The Segment parameter is converted to an int and cast to byte to
                                // pick the segment; an unknown segment gives an empty list.
                                var segmentNumber = (byte)ConvertString.ToInt32(request.Parameters["Segment"]);

                                InfoTag segmentInfo;
                                if (!this._commandSetLegic4000.GetInfo(InfoParameter.SegmentInfo, segmentNumber, out segmentInfo))
                                {
                                    return new ParameterList();
                                }

                                var detailList = new ParameterList();

                                // InfoTag1 carries only a status. Empty and Deleted both report
                                // Type Deleted; ReadProtected reports Type Unknow with ReadDisable
                                // true; any other status adds only SegmentLength.
                                var segmentStatusInfo = segmentInfo as InfoTag1;
                                if (segmentStatusInfo != null)
                                {
                                    detailList.Add("SegmentLength", segmentStatusInfo.SegmentLength.ToString());
                                    switch (segmentStatusInfo.SegmentStatus)
                                    {
                                        case SegStat.Empty:
                                        case SegStat.Deleted:
                                            detailList.Add("Type", SegStat.Deleted.ToString());
                                            break;
                                        case SegStat.ReadProtected:
                                            detailList.Add("Type", SegStat.Unknow.ToString());
                                            detailList.Add("ReadDisable", true.ToString());
                                            break;
                                    }
                                    return detailList;
                                }

                                // InfoTag2 carries the full settings, reported as strings with the
                                // stamp in hex. A tag of neither kind gives an empty list.
                                var infoTag = segmentInfo as InfoTag2;
                                if (infoTag != null)
                                {
                                    detailList.Add("SegmentLength", infoTag.SegmentLength.ToString());
                                    detailList.Add("Type", infoTag.SegmentType.ToString());
                                    detailList.Add("ReadDisable", infoTag.ReadDisable.ToString());
                                    detailList.Add("OrganizationLevelEnable", infoTag.OrganizationLevelEnable.ToString());
                                    detailList.Add("FunctionLevel", infoTag.FunctionLevel.ToString());
                                    detailList.Add("DataLength", infoTag.DataLength.ToString());
                                    detailList.Add("WriteReadProtection", infoTag.WriteReadProtection.ToString());
                                    detailList.Add("WriteReadConditional", infoTag.WriteReadConditional.ToString());
                                    detailList.Add("OrganizationLevel", infoTag.OrganizationLevel.ToString());
                                    detailList.Add("Stamp", ConvertString.ByteArrayToHex(infoTag.Stamp));
                                }

                                return detailList;
                            }

                        default:
                            // Any other action throws a plain Exception for Legic sessions.
                            throw new Exception("Action  is not a valid for LEGIC media");
                    }

                case "MifareDesfire":
                    return this._desfireCommand.GetMediaInformationExtended(request);

                default:
                    throw new ArgumentException("Command not valid txp type");
            }
        }

        /// <summary>
        /// Runs three reader commands in order: segment search, master data timeout, then adding
        /// master data. It stops with a plain Exception at the first one that reports failure, and
        /// nothing done before that is undone.
        /// </summary>
        public void AddSecurityMedia()
        {
            if (this._commandSetLegic4000 == null) throw new NullReferenceException();
            if (this._commandSetLegic4000.SearchSegment(new byte[] {})== false) throw new Exception("No valid segment");

            if (this._commandSetLegic4000.SetMasterDataTimeout(60) == false) throw new Exception("Error when setting the master data timeout");

            if (this._commandSetLegic4000.AddMasterData() == false) throw new Exception("Error when adding security media");
        }

        #endregion
    }
}
