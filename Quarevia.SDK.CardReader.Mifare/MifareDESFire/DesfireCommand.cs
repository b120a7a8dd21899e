/*
 * Turns generic media requests into card operations, passing every card exchange to an injected
 * command set. ReadData and WriteData first take the "MifareDesfire" entry from the request and
 * let the command set select the file. They then read or write a standard data file and wrap the
 * outcome, with a status, in a new MediaData. Authentification and Authentication select an
 * application, authenticate with a key from a parameter list and read the card UID.
 * UpdateStructure parses a script of text commands and runs it line by line through the private
 * helpers, collecting a numbered log, while GetMediaInformationExtended reports applications, key
 * settings and file settings.
 */
using System;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Mifare.MediaAuthentication;
using Quarevia.SDK.CardReader.Mifare.Structure;
using Quarevia.SDK.CardReader.Mifare.Structure.Parser;

namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    /// <summary>
    /// The script helpers take no application id except for select, create, delete and
    /// authenticate, so file commands act on whatever state earlier calls left in the command set.
    /// </summary>
    public class DesfireCommand : IDesfireCommand
    {
        /// <summary>
        /// Never null after construction, because the constructor rejects null.
        /// </summary>
        IDesfireCommandSet _commandSet;

        /// <summary>
        /// Used by UpdateStructure to write the script log: Error when a halting failure or an
        /// invalid action stops the run, Info when the run completes with log entries.
        /// </summary>
        readonly ILoggingService _loggingService;

        /// <summary>
        /// Passes through to the command set's delegate, so setting it here changes the delegate
        /// the command set uses for all later commands.
        /// </summary>
        public CommunicateWithMedia CommunicateCommand
        {
            get{return _commandSet.CommunicateCommand;}
            set{_commandSet.CommunicateCommand = value;}
        }

        /// <summary>
        /// Only the command set is checked; the logging service is stored as given and used only by
        /// UpdateStructure.
        /// </summary>
        public DesfireCommand(IDesfireCommandSet commandSet, ILoggingService loggingService)
        {
            if (commandSet == null)throw new ArgumentNullException("commandSet");

            _commandSet = commandSet;
            _loggingService = loggingService;
        }

        /// <summary>
        /// Reads Length bytes starting at Address from file FileId of the configured entry. Returns
        /// a new MediaData rather than changing the request. On a configuration or selection
        /// failure, the error object produced by the helper or by SelectFile is returned as it is.
        /// </summary>
        public IMediaData ReadData(IMediaData mediaData)
        {
            MediaDataMifareDesfire mediaConfig;
            IMediaData errorMediaData;
            if (!GetMediaDataConfiguration(mediaData, out mediaConfig, out errorMediaData)) return errorMediaData;

            DesfireCommMode commMode;
            // SelectFile receives both the raw request and the parsed configuration and reports
            // the file's communication mode, which the read then uses.
            if (!_commandSet.SelectFile(mediaData, mediaConfig, out errorMediaData, out commMode))return errorMediaData;

            byte[] dataRead;
            // A failed read returns CommunicationError with an empty Value, so callers must check
            // Status before using Value.
            if (!_commandSet.ReadStandardData(mediaConfig.FileId, mediaConfig.Address, mediaConfig.Length, commMode, out dataRead))
                return new MediaData()
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.CommunicationError,
                    Value = new byte[0]
                };

            // On success the request's Action, Name and MediaTypeDatas are carried over, with the
            // bytes read as Value.
            return new MediaData()
            {
                Action = mediaData.Action,
                Name = mediaData.Name,
                MediaTypeDatas = mediaData.MediaTypeDatas,
                Status = MediaActionStatus.NoError,
                Value = dataRead
            };
        }

        /// <summary>
        /// Writes the request's Value into file FileId starting at Address. The configured Length
        /// does not limit the write; the amount written follows the length of Value.
        /// </summary>
        public IMediaData WriteData(IMediaData mediaData)
        {
            MediaDataMifareDesfire mediaConfig;
            IMediaData errorMediaData;
            if (!GetMediaDataConfiguration(mediaData, out mediaConfig, out errorMediaData)) return errorMediaData;

            DesfireCommMode commMode;
            if (!_commandSet.SelectFile(mediaData, mediaConfig, out errorMediaData, out commMode)) return errorMediaData;

            byte[] data = mediaData.Value;
            // The failure and success results both carry the data that was to be written, so only
            // Status tells them apart.
            if (!_commandSet.WriteStandardData(mediaConfig.FileId, mediaConfig.Address,commMode, data))
                return new MediaData()
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.CommunicationError,
                    Value = data
                };

            return new MediaData()
            {
                Action = mediaData.Action,
                Name = mediaData.Name,
                MediaTypeDatas = mediaData.MediaTypeDatas,
                Status = MediaActionStatus.NoError,
                Value = data
            };
        }

        /// <summary>
        /// Returns true when authentication succeeds, and also whenever the parameters set
        /// Authentication to false or 0. In that case selection, key-settings and authentication
        /// failures, and any exception, all become success. With Authentication required, a false
        /// from any step is returned, and every exception except a SecurityReaderException from
        /// GetKeySettings is rethrown.
        /// </summary>
        public bool Authentification(IParameterList authenticationData)
        {
            if (authenticationData == null) throw new ArgumentNullException("authenticationData");

            MediaAuthenticationMifareDesfire authenticationConfig;
            // A missing ApplicationId, KeyNumber or Key fails here only when authentication is
            // required; otherwise the partly filled configuration is used as it stands.
            if (!GetMediaAuthenticationConfiguration(authenticationData, out authenticationConfig)) return false;

            try
            {
                // A missing application counts as success when authentication is optional; for
                // example, Authentication=false with an unknown id returns true.
                if (!_commandSet.SelectApplication(authenticationConfig.ApplicationId))
                    return !authenticationConfig.Authentication;

                var appSettings = new DesfireApplicationSettings();
                bool rootApp;
                try
                {
                    // A false result stops here. A SecurityReaderException instead sets rootApp to
                    // true for the Authenticate call below.
                    if (!_commandSet.GetKeySettings(appSettings))
                        return !authenticationConfig.Authentication;
                    // Without that exception, rootApp is true only for application id 0.
                    rootApp = authenticationConfig.ApplicationId == 0;
                }
                catch (SecurityReaderException)
                {
                    rootApp = true;
                }

                return _commandSet.Authenticate(authenticationConfig.KeyNumber, authenticationConfig.Key, rootApp) || !authenticationConfig.Authentication;
            }
            catch (Exception)
            {
                // Only reached from exceptions not handled inside; optional authentication
                // swallows them, required authentication passes them on.
                if (!authenticationConfig.Authentication)
                    return true;
                throw;
            }
        }

        /// <summary>
        /// Runs the script from the first media type structure named "MifareDesfire", parsed with
        /// that entry's parameters, and accepts only the Execute action. It returns
        /// ConfigurationError when no entry exists, parsing throws, or the action is not Execute.
        /// It returns CommunicationError when a line fails while halting is on, and NoError
        /// otherwise, even if lines failed with halting off. CommunicationException and
        /// ReadCardException from a helper are not caught and leave the method.
        /// </summary>
        public IMediaStructure UpdateStructure(IMediaStructure mediaStructure)
        {
            ChipmanParser parser = new ChipmanParser();
            ChipManCommandLineList commandLineList = null;

            try
            {
                IMediaTypeStructureList mediaTypeStructuresList = mediaStructure.MediaTypeStructures;
                bool find = false;
                // Stops at the first matching entry; later entries with the same name are ignored.
                for (int i = 0; i < mediaTypeStructuresList.Count; i++)
                {
                    if (mediaTypeStructuresList[i].Name != "MifareDesfire") continue;
                    var structureDatas = mediaTypeStructuresList[i].StructureData;
                    commandLineList = parser.ParseFile(structureDatas, mediaTypeStructuresList[i].Parameters);
                    find = true;
                    break;
                }
                if (!find)
                    return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.ConfigurationError);
            }
            catch (Exception)
            {
                return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.ConfigurationError);
            }

            string info = string.Empty;
            switch (mediaStructure.Action)
            {
                case MediaStructureAction.Execute:
                    // Halting is on at the start of each run. ErrorHaltOff and ErrorHaltOn switch
                    // it for the lines that follow, so a script can let a block of commands fail
                    // and then restore halting.
                    bool breakOnError = true;
                    // commandLineList is non-null here, because every path that leaves it unset
                    // has already returned.
                    for (int i = 0; i < commandLineList.Count; i++)
                    {
                        bool curLineResult;
                        switch (commandLineList[i].Command)
                        {
                            case "":
                                curLineResult = true;
                                break;

                            case "ErrorHaltOn":
                                breakOnError = true;
                                curLineResult = true;
                                break;

                            case "ErrorHaltOff":
                                curLineResult = true;
                                breakOnError = false;
                                break;

                            // Every card command case follows the same pattern: call the helper
                            // and log success or failure. A thrown exception counts as a failed
                            // line and its message is logged, except CommunicationException and
                            // ReadCardException, which are rethrown and abort the whole script.
                            case "DesfireAuth":
                            case "DesfireAuthAES":
                                try
                                {
                                    curLineResult = this.ChipmanAuthenticate(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Authentication successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Authentication failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException)throw;
                                    info += StringUtility.Format("Line {0}: Authentication failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;

                            case "DesfireChangeKey":
                            case "DesfireChangeKeyAES":
                            case "DesfireChangeKeyDES":
                                try
                                {
                                    curLineResult = this.ChipmanChangeKey(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Change key successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Change key failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Change key failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            // The extended forms take the current key explicitly; see
                            // ChipmanChangeKeyEx.
                            case "DesfireChangeKeyEx":
                            case "DesfireChangeKeyExAES":
                            case "DesfireChangeKeyExDES":
                                try
                                {
                                    curLineResult = this.ChipmanChangeKeyEx(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Change key extended successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Change key extended failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Change key extended failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;

                            case "DesfireChangeKeySettings":
                                try
                                {
                                    curLineResult = this.ChipmanChangeKeySettings(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Change key settings successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Change key settings failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Change key settings failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            case "DesfireSelectApp":
                                try
                                {
                                    curLineResult = this.ChipmanSelectApp(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Select application successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Select application failed.\r\n", i + 1);

                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Select application failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            case "DesfireCreateApp":
                                try
                                {
                                    curLineResult = this.ChipmanCreateApp(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Create application successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Create application failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Create application failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            case "DesfireDeleteApp":
                                try
                                {
                                    curLineResult = this.ChipmanDeleteApp(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Delete application successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Delete application failed.\r\n", i + 1);

                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Delete application failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;

                            case "DesfireCreateStdDataFile":
                                try
                                {
                                    curLineResult = this.ChipmanCreateStdDataFile(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Create standard file successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Create standard file failed.\r\n", i + 1);

                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Create standard file failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            case "DesfireDeleteFile":
                                try
                                {
                                    curLineResult = this.ChipmanDeleteFile(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Delete file successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Delete file failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Delete file failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            case "DesfireFormatPICC":
                                try
                                {
                                    curLineResult = this.ChipmanFormatPicc(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Format PICC successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Format PICC failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Format PICC failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            // All four write command names run the same helper; the communication
                            // mode comes from the card's file settings, not from the command name.
                            case "DesfireWriteData":
                            case "DesfireWriteDataCMAC":
                            case "DesfireWriteDataAES":
                            case "DesfireWriteDataDES":
                                try
                                {
                                    curLineResult = this.ChipmanWriteData(commandLineList[i]);
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Write data successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Write data failed.\r\n", i + 1);

                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Write data failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;
                            // Takes no parameters; any parameters given on the script line are
                            // ignored.
                            case "DesfireRandomUID":
                                try
                                {
                                    curLineResult = this.ChipmanRandomUid();
                                    if (curLineResult)
                                        info += StringUtility.Format("Line {0}: Random UID activation successful.\r\n", i + 1);
                                    else
                                        info += StringUtility.Format("Line {0}: Random UID activation failed.\r\n", i + 1);
                                }
                                catch (Exception exception)
                                {
                                    if (exception is CommunicationException || exception is ReadCardException) throw;
                                    info += StringUtility.Format("Line {0}: Random UID activation failed. {1}\r\n", i + 1, exception.Message);
                                    curLineResult = false;
                                }
                                break;

                            // An unrecognised command is a failed line, so with halting on it
                            // stops the script.
                            default:
                                curLineResult = false;
                                info += StringUtility.Format("Line {0}: Unknow command \"{1}\"\r\n", i + 1, commandLineList[i].Command);
                                break;
                        }
                        // When halting, the log so far, including the failing line, goes to Error
                        // and the remaining lines are not run; nothing done by earlier lines is
                        // undone.
                        if (breakOnError && !curLineResult)
                        {
                            _loggingService.Error(info);
                            return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.CommunicationError);
                        }
                    }
                    break;
                default:
                    _loggingService.Error(StringUtility.Format("{0} is not a valid action for Mifare DESFire script", mediaStructure.Action));
                    return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.ConfigurationError);
            }
            // With halting off, failed lines show up only in this Info log.
            if (info != string.Empty)
                _loggingService.Info(info);
            return new MediaStructure(mediaStructure.Name, mediaStructure.Action, mediaStructure.MediaTypeStructures, MediaActionStatus.NoError);
        }

        /// <summary>
        /// Answers three kinds of request and returns an empty list for any other action. Each kind
        /// selects an application first and then tries every parameter whose key contains "Key" as
        /// key 0 until one authenticates. A failed attempt moves on to the next parameter, and if
        /// none succeeds the queries run without authentication.
        /// </summary>
        public IParameterList GetMediaInformationExtended(IMediaInformationRequest request)
        {
            switch (request.Action)
            {
                // Lists applications from the root application, id 0; a failed select or id query
                // gives an empty list rather than an exception.
                case MediaInformationAction.StructureList:
                    if (_commandSet.SelectApplication(0))
                    {
                        for (int i = 0; i < request.Parameters.Count; i++)
                        {
                            string key, val;
                            request.Parameters.Key(i, out key, out val);
                            if (key.IndexOf("Key") >= 0)
                            {
                                var keyDatas = val.HexToByteArray();
                                if (_commandSet.Authenticate(0, keyDatas, false))
                                    break;
                            }
                        }

                        IStringList applicationIdList;
                        if (_commandSet.GetApplicationIds(out applicationIdList))
                        {
                            IParameterList result = new ParameterList();
                            // Ids are returned in the order the command set gives them; for
                            // example, two applications give the keys ApplicationId0 and
                            // ApplicationId1.
                            for (byte i = 0; i < applicationIdList.Count; i++)
                            {
                                result.Add("ApplicationId" + i, applicationIdList[i]);
                            }
                            return result;
                        }
                        return new ParameterList();
                    }
                    return new ParameterList();

                case MediaInformationAction.StructureSettings:
                    // ApplicationId is hex text, and a missing application throws instead of
                    // returning an empty list. Authentication here passes rootApp as true, unlike
                    // the other two cases.
                    var appId = request.Parameters["ApplicationId"].ToInt32FromHex();
                    if (!_commandSet.SelectApplication(appId))
                        throw new Exception(StringUtility.Format("Not found application {0}", appId.IntToHex()));

                    for (int i = 0; i < request.Parameters.Count; i++)
                    {
                        string key, val;
                        request.Parameters.Key(i, out key, out val);
                        if (key.IndexOf("Key") >= 0)
                        {
                            byte[] keyData = val.HexToByteArray();
                            if (_commandSet.Authenticate(0, keyData, true))
                                break;
                        }
                    }

                    // Each key setting is sent out as its ToString text. If the settings or the
                    // file ids cannot be read, the whole answer is an empty list, even when the
                    // settings themselves were read.
                    DesfireApplicationSettings appSettings = new DesfireApplicationSettings();
                    if (_commandSet.GetKeySettings(appSettings))
                    {
                        ParameterList result = new ParameterList();

                        result.Add("ConfigurationChangeable", appSettings.ConfigurationChangeable.ToString());
                        result.Add("NeedAuthenticationToCreateDelete", appSettings.NeedAuthenticationToCreateDelete.ToString());
                        result.Add("ChangeKeyNumber", appSettings.ChangeKeyNumber.ToString());
                        result.Add("FreeDirectoryList", appSettings.FreeDirectoryList.ToString());
                        result.Add("AllowChangeMasterKey", appSettings.AllowChangeMasterKey.ToString());
                        result.Add("KeyCount", appSettings.KeyCount.ToString());
                        result.Add("EncryptionAlgorithm", appSettings.EncryptionAlgorithm.ToString());

                        IStringList fileIds;
                        if (_commandSet.GetFileIds(out fileIds))
                        {
                            // File ids follow the settings as FileId0, FileId1 and so on.
                            for (byte i = 0; i < fileIds.Count; i++)
                            {
                                result.Add("FileId" + i, fileIds[i]);
                            }
                            return result;
                        }
                    }
                    return new ParameterList();

                case MediaInformationAction.FileSettings:
                    // Reuses appId, declared in the previous case. ApplicationId and FileId are
                    // both hex text, and a missing file throws.
                    appId = request.Parameters["ApplicationId"].ToInt32FromHex();
                    if (!_commandSet.SelectApplication(appId))
                        throw new Exception("Not found application" + appId.IntToHex());

                    for (int i = 0; i < request.Parameters.Count; i++)
                    {
                        string key, val;
                        request.Parameters.Key(i, out key, out val);
                        if (key.IndexOf("Key") >= 0)
                        {
                            byte[] keyDatas = val.HexToByteArray();
                            if (_commandSet.Authenticate(0, keyDatas, false))
                                break;
                        }
                    }
                    int fileId = request.Parameters["FileId"].ToInt32FromHex();
                    DesfireFileSettings fileSettings;
                    if (!_commandSet.GetFileSettings(fileId, out fileSettings))
                        throw new Exception(StringUtility.Format("Not found file {0} in application {1}", fileId.IntToHex(), appId.IntToHex()));

                    var fileInformation = new ParameterList();
                    fileInformation.Add("FileType", fileSettings.FileType.ToString());
                    fileInformation.Add("CommunicationMode", fileSettings.CommMode.ToString());

                    // AccessRights packs four 4-bit key numbers, highest nibble first: for 0x1234
                    // the read key is 1, the write key 2, the read-write key 3 and the
                    // change-access key 4.
                    int ar = (fileSettings.AccessRights >> 12) & 0xF;
                    fileInformation.Add("ReadKeyNumber", ar.ToString());
                    ar = (fileSettings.AccessRights >> 8) & 0xF;
                    fileInformation.Add("WriteKeyNumber", ar.ToString());
                    ar = (fileSettings.AccessRights >> 4) & 0xF;
                    fileInformation.Add("ReadWriteKeyNumber", ar.ToString());
                    ar = fileSettings.AccessRights & 0xF;
                    fileInformation.Add("ChangeAccessKeyNumber", ar.ToString());

                    fileInformation.Add("FileSize", fileSettings.FileSize.ToString());
                    return fileInformation;
            }
            return new ParameterList();
        }

        /// <summary>
        /// Returns true only when Authentication succeeds. Otherwise it still tries to fill uid for
        /// the caller: an empty uid is taken from GetVersion as hex, and CheckRandomUid may then
        /// replace it with "RandomId". The return value stays false on every one of these paths,
        /// and a failed GetVersion leaves uid untouched.
        /// </summary>
        public bool AuthenticationAnUid(IParameterList parameters, ref string uid, IStringList applicationList)
        {
            if (Authentication(parameters, ref uid, applicationList))
                return true;

            if (uid == null || uid == String.Empty)
            {
                byte[] uidData;
                if (!_commandSet.GetVersion(out uidData))
                    return false;
                uid = uidData.ByteArrayToHex();
            }
            // The result of CheckRandomUid is discarded here; only its rewrite of uid matters.
            this.CheckRandomUid(ref uid);
            return false;
        }

        /// <summary>
        /// Returns true after authentication and a successful UID read, with uid set to the UID as
        /// hex. A null applicationList skips authentication and only reads the UID. Inside this
        /// method, a non-null empty list is replaced by the card's application ids with "000000"
        /// appended. A missing or empty ApplicationId, a failed step or a SecurityReaderException
        /// gives false; other exceptions propagate.
        /// </summary>
        public bool Authentication(IParameterList parameters, ref string uid, IStringList applicationList)
        {
            try
            {
                if (applicationList != null && applicationList.Count == 0)
                {
                    if (!_commandSet.SelectApplication(0))
                        return false;

                    if (!_commandSet.GetApplicationIds(out applicationList))
                        return false;
                    applicationList.Add("000000"); //Add Root App
                }

                string appId;
                try
                {
                    // ApplicationId is only checked for presence here; Authentification parses it
                    // itself.
                    appId = parameters["ApplicationId"];
                    if (appId == null || appId == String.Empty)
                        return false;
                }
                catch (ConfigurationException)
                {
                    return false;
                }

                if (applicationList == null || this.Authentification(parameters))
                {
                    byte[] uidData;
                    // When the UID cannot be read, the result depends on the uid passed in. An
                    // earlier real UID returns true unchanged, while an empty value or one that
                    // CheckRandomUid treats as random returns false.
                    if (!_commandSet.GetCardUid(out uidData))
                        return this.CheckRandomUid(ref uid);

                    uid = uidData.ByteArrayToHex();

                    return true;
                }

                return false;
            }
            catch (SecurityReaderException)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the authentication settings from a parameter list. Authentication is required by
        /// default: it is false only for "false" or "0" in any letter case, and true when the entry
        /// is missing or reading it throws ConfigurationException. Only ConfigurationException is
        /// caught, so other parsing exceptions reach the caller.
        /// </summary>
        bool GetMediaAuthenticationConfiguration(IParameterList authenticationData, out MediaAuthenticationMifareDesfire authenticationConfig)
        {
            authenticationConfig = new MediaAuthenticationMifareDesfire();
            try
            {
                // Contains is checked first, so a missing entry yields an empty string and
                // therefore required authentication.
                var auth = (authenticationData.Contains("Authentication")) ? authenticationData["Authentication"].ToLower() : string.Empty;
                if (auth == "false" || auth == "0")
                    authenticationConfig.Authentication = false;
                else
                    authenticationConfig.Authentication = true;
            }
            catch (ConfigurationException)
            {
                authenticationConfig.Authentication = true;
            }

            try
            {
                // Read in this order, so a ConfigurationException on a later entry leaves the
                // earlier ones set. KeyNumber is decimal through Convert.ToInt32, while
                // ApplicationId and Key go through the hex helpers.
                authenticationConfig.ApplicationId = authenticationData["ApplicationId"].ToInt32FromHex();
                authenticationConfig.KeyNumber = Convert.ToInt32(authenticationData["KeyNumber"]);
                authenticationConfig.Key = authenticationData["Key"].HexToByteArray();
            }
            catch (ConfigurationException)
            {
                // With authentication required the out value becomes null and false is returned;
                // otherwise the unread fields keep their defaults and parsing still counts as
                // successful.
                if (authenticationConfig.Authentication)
                {
                    authenticationConfig = null;
                    return false;
                }

                return true;
            }
            return true;
        }

        /// <summary>
        /// Reads the first "MifareDesfire" entry of the request into mediaConfig. Length comes from
        /// the entry itself, ApplicationId and Key from hex text, and FileId, Address and KeyNumber
        /// from decimal text. Any exception, or no matching entry, yields false with a
        /// ConfigurationError result that keeps the request's Value; on success errorMediaData is
        /// null.
        /// </summary>
        bool GetMediaDataConfiguration(IMediaData mediaData, out MediaDataMifareDesfire mediaConfig, out IMediaData errorMediaData)
        {
            mediaConfig = new MediaDataMifareDesfire();
            try
            {
                for (int i = 0; i < mediaData.MediaTypeDatas.Count; i++)
                {
                    if (mediaData.MediaTypeDatas[i].Name != "MifareDesfire") continue;
                    mediaConfig.Length = mediaData.MediaTypeDatas[i].Length;
                    var parameters = mediaData.MediaTypeDatas[i].Parameters;
                    mediaConfig.ApplicationId = parameters["ApplicationId"].ToInt32FromHex();
                    mediaConfig.FileId = Convert.ToInt32(parameters["FileId"]);
                    mediaConfig.Address = Convert.ToInt32(parameters["Address"]);
                    mediaConfig.KeyNumber = Convert.ToInt32(parameters["KeyNumber"]);
                    mediaConfig.Key = parameters["Key"].HexToByteArray();

                    errorMediaData = null;
                    return true;
                }
                mediaConfig = null;
                errorMediaData = new MediaData()
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.ConfigurationError,
                    Value = mediaData.Value
                };
                return false;
            }
            catch (Exception)
            {
                mediaConfig = null;
                errorMediaData = new MediaData()
                {
                    Action = mediaData.Action,
                    Name = mediaData.Name,
                    MediaTypeDatas = mediaData.MediaTypeDatas,
                    Status = MediaActionStatus.ConfigurationError,
                    Value = mediaData.Value
                };
                return false;
            }
        }

        /// <summary>
        /// Script form: application id through the little-endian hex helper, then the key as hex,
        /// then the key index as hex. The key index is the last parameter. A missing application
        /// throws, which UpdateStructure records as a failed line. Root-application mode follows
        /// the same rule as in Authentification: application id 0, or a SecurityReaderException
        /// from GetKeySettings.
        /// </summary>
        bool ChipmanAuthenticate(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 3) return false;

            int appId = commandLine.Params[0].ToInt32FromHexLittleEndian();
            if (!_commandSet.SelectApplication(appId))
                throw new Exception(StringUtility.Format("Application {0} doesn't exist", appId.IntToHex()));

            var appSettings = new DesfireApplicationSettings();
            bool rootApp;
            try
            {
                if (!_commandSet.GetKeySettings(appSettings))
                    return false;
                rootApp = appId == 0;
            }
            catch (SecurityReaderException)
            {
                rootApp = true;
            }

            var key = commandLine.Params[1].HexToByteArray();
            var keyIndex = commandLine.Params[2].ToByteFromHex();

            return _commandSet.Authenticate(keyIndex, key, rootApp);
        }

        /// <summary>
        /// Accepts three or four parameters; any other count fails without touching the card. The
        /// current key is not supplied, so an empty array is passed in its place.
        /// </summary>
        bool ChipmanChangeKey(ChipManCommandLine commandLine)
        {
            byte keyIndex, keyVer;
            byte[] newkeyData;
            switch (commandLine.Params.Count)
            {
                case 3:
                    keyIndex = commandLine.Params[0].ToByteFromHex();
                    keyVer = commandLine.Params[1].ToByteFromHex();
                    newkeyData = commandLine.Params[2].HexToByteArray();
                    break;
                case 4:
                    // With four parameters the key index is the first and third values combined by
                    // XOR; for example, 01 and 80 give 0x81. The version comes from the second
                    // parameter and the new key from the fourth.
                    keyIndex = (byte)(commandLine.Params[0].ToByteFromHex() ^ commandLine.Params[2].ToByteFromHex());
                    keyVer = commandLine.Params[1].ToByteFromHex();
                    newkeyData = commandLine.Params[3].HexToByteArray();
                    break;
                default:
                    return false;
            }

            return _commandSet.ChangeKey(keyIndex, keyVer, newkeyData, new byte[0]);
        }

        /// <summary>
        /// Four parameters: key index, key version, current key and new key. Unlike
        /// ChipmanChangeKey the current key is passed on, and the command set receives the new key
        /// before the current one.
        /// </summary>
        bool ChipmanChangeKeyEx(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 4) return false;

            var keyIndex = commandLine.Params[0].ToByteFromHex();
            var keyVer = commandLine.Params[1].ToByteFromHex();
            var keyDatas = commandLine.Params[2].HexToByteArray();
            var newkeyData = commandLine.Params[3].HexToByteArray();

            return _commandSet.ChangeKey(keyIndex, keyVer, newkeyData, keyDatas);
        }
  
        /// <summary>
        /// One hex byte holding the new key settings, passed on unchanged.
        /// </summary>
        bool ChipmanChangeKeySettings(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 1) return false;

            var keySettings = commandLine.Params[0].ToByteFromHex();

            return _commandSet.ChangeKeySettings(keySettings);
        }

        /// <summary>
        /// Parameters, in order: application id, key settings byte and number of keys.
        /// </summary>
        bool ChipmanCreateApp(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 3) return false;

            int appId = commandLine.Params[0].ToInt32FromHexLittleEndian();
            Byte keySettings1 = commandLine.Params[1].ToByteFromHex();
            Byte numKeys = commandLine.Params[2].ToByteFromHex();

            return _commandSet.CreateApplication(appId, keySettings1, numKeys);
        }

        bool ChipmanDeleteApp(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 1) return false;

            int appId = commandLine.Params[0].ToInt32FromHexLittleEndian();

            return _commandSet.DeleteApplication(appId);
        }

        /// <summary>
        /// Parameters: file number, offset, length and data, with the numbers read through the
        /// little-endian hex helper. Only the first length bytes of data are written, so four data
        /// bytes with length 2 write the first two. Data shorter than the length throws, which
        /// UpdateStructure logs as a failed line with the message.
        /// </summary>
        bool ChipmanWriteData(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 4) return false;

            Byte fileNo = commandLine.Params[0].ToByteFromHex();
            int fileOffset = commandLine.Params[1].ToInt32FromHexLittleEndian();
            int dataLen = commandLine.Params[2].ToInt32FromHexLittleEndian();
            byte[] data = commandLine.Params[3].HexToByteArray();

            if (data.Length >= dataLen)
            {
                var newdata = new byte[dataLen];
                Array.Copy(data, newdata, dataLen);
                data = newdata;
            }
            else
            {
                throw new Exception(StringUtility.Format("Data length ({0}) is less than the request length ({1})", data.Length, dataLen));
            }

            DesfireFileSettings fileSetting;
            // The communication mode is taken from the file's current settings, so the script does
            // not state it; a failed lookup fails the line before anything is written.
            if (!_commandSet.GetFileSettings(fileNo, out fileSetting)) return false;

            return _commandSet.WriteStandardData(fileNo, fileOffset, fileSetting.CommMode, data);
        }

        bool ChipmanDeleteFile(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 1) return false;

            Byte fileNo = commandLine.Params[0].ToByteFromHex();

            return _commandSet.DeleteFile(fileNo);
        }

        /// <summary>
        /// Parameters: file number, communication settings byte, access rights and file size. The
        /// ushort cast cuts access rights to 16 bits; for example, 0x12345 becomes 0x2345.
        /// </summary>
        bool ChipmanCreateStdDataFile(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 4) return false;

            byte fileNo = commandLine.Params[0].ToByteFromHex();
            byte commSett = commandLine.Params[1].ToByteFromHex();
            var accessRights = (ushort)commandLine.Params[2].ToInt32FromHexLittleEndian();
            int fileSize = commandLine.Params[3].ToInt32FromHexLittleEndian();

            return _commandSet.CreateStdDataFile(fileNo, commSett, accessRights, fileSize);
        }

        /// <summary>
        /// Ignores the script line; both flags are passed as fixed values.
        /// </summary>
        bool ChipmanRandomUid()
        {
            return _commandSet.SetConfiguration(false, true);
        }
        
        bool ChipmanSelectApp(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 1) return false;

            int appId = commandLine.Params[0].ToInt32FromHexLittleEndian();

            return _commandSet.SelectApplication(appId);
        }

        /// <summary>
        /// Accepts only a line with no parameters.
        /// </summary>
        bool ChipmanFormatPicc(ChipManCommandLine commandLine)
        {
            if (commandLine.Params.Count != 0) return false;

            return _commandSet.FormatPicc();
        }
  
        /// <summary>
        /// Returns true only for a uid that is none of the following: null, empty, "RandomId", an
        /// 8-character string, or the 14-character all-zero string. The last two forms are
        /// rewritten to "RandomId", while null, empty and "RandomId" are left as they are. For
        /// example, "1A2B3C4D" becomes "RandomId" with false, while a 14-character non-zero UID
        /// stays unchanged with true.
        /// </summary>
        bool CheckRandomUid(ref string uid)
        {
            if (uid == null || uid == String.Empty || uid == "RandomId")
                return false;

            if (uid.Length == 8 || uid == "00000000000000")
            {
                uid = "RandomId";
                return false;
            }
            return true;
        }
    }
}
