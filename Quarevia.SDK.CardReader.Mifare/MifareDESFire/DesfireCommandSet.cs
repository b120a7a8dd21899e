/*
 * Builds DESFire command frames, sends each one through the CommunicateCommand delegate, and turns
 * the status byte at the start of every response into a true/false result or an exception. A
 * single session cipher in _cipher ties the calls together. While it exists, each plain command is
 * passed to UpdateIv before sending, and successful responses are checked with VerifyCmac in most
 * commands. While it is null, frames go out and come back unchecked. Authenticate, GetKeySettings
 * and SelectFile create the cipher, and every SelectApplication call drops it, so authentication
 * has to come after application selection. Long reads, long writes and the ID listings are split
 * into frames chained by the AdditionalFrame status.
 */
using System;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories;

namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    /// <summary>
    /// The cipher and ApplicationSelected carry over from one call to the next, so the order of
    /// calls decides whether a command runs under a session and which application its error
    /// messages name.
    /// </summary>
    public class DesfireCommandSet : IDesfireCommandSet
    {
        /// <summary>
        /// Session cipher. Null means no session: commands are sent without IV updates and
        /// responses are accepted without CMAC checks. Authenticate, GetKeySettings and SelectFile
        /// replace it, and SelectApplication clears it.
        /// </summary>
        private IDesfireCipher _cipher;
        /// <summary>
        /// Builds a cipher for a given algorithm around CommunicateCommand. It is required, and the
        /// constructor checks it.
        /// </summary>
        private readonly IDesfireCipherFactory _cipherFactory;
        /// <summary>
        /// Transport delegate that sends a frame and returns the card's reply through its out
        /// parameter. The reply's first byte is read as a DesfireStatus, and a false return makes
        /// the calling method return false.
        /// </summary>
        public CommunicateWithMedia CommunicateCommand { get; set; }
        /// <summary>
        /// Application id last recorded by SelectApplication or CreateApplication.
        /// SelectApplication, CreateApplication and DeleteApplication set it to -1 before sending,
        /// so a failed or thrown call leaves -1. It appears in error messages and is passed to the
        /// cipher by ChangeKey.
        /// </summary>
        public int ApplicationSelected { get; set; }

        public DesfireCommandSet(IDesfireCipherFactory cipherFactory)
        {
            if (cipherFactory == null) throw new ArgumentNullException("cipherFactory");
            _cipherFactory = cipherFactory;
        }

        #region IDesfireCommandSet Members

        public bool SelectApplication(int applicationId)
        {
            try
            {
                // Reset first so that a false return or an exception leaves no stale application
                // recorded.
                ApplicationSelected = -1;
                if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
                var command = new byte[4];
                command[0] = 0x5a;
                // The application id goes out as three bytes, least significant first: 0x123456
                // becomes 56 34 12, and bits above 24 are dropped.
                command[1] = (byte) (applicationId & 0xff);
                command[2] = (byte) ((applicationId & 0xff00) >> 8);
                command[3] = (byte) ((applicationId & 0xff0000) >> 16);
                // The outgoing frame is passed to the cipher's UpdateIv before sending. Every
                // plain command in this class repeats this step whenever a session exists.
                if (_cipher != null) _cipher.UpdateIv(command);

                byte[] dataReceived;
                if (!CommunicateCommand(command, out dataReceived)) return false;
                if (dataReceived.Length < 1)
                    throw new CommunicationException("No data received from SelectApplication command");
                // ApplicationNotFound is the only non-OK status that returns false. Permission and
                // authentication errors, and any other status, throw.
                switch ((DesfireStatus) dataReceived[0])
                {
                    case DesfireStatus.OperationOk:
                        ApplicationSelected = applicationId;
                        return true;
                    case DesfireStatus.PermissionDenied:
                    case DesfireStatus.AuthenticationError:
                        throw new SecurityReaderException(StringUtility.Format("No right to select application {0}",
                                                                               applicationId.IntToHex()));
                    case DesfireStatus.ApplicationNotFound:
                        return false;
                    default:
                        throw new Exception(StringUtility.Format("Error {0} when selecting application {1}",
                                                                 dataReceived[0], applicationId.IntToHex()));
                }
            }
            finally
            {
                // Runs on every exit: success, false or exception. Selecting an application
                // therefore always ends the session, so Authenticate or SelectFile must follow
                // before any protected command.
                _cipher = null;
            }
        }

        /// <summary>
        /// Largest frame WriteStandardData sends. The first frame carries up to 60 bytes of the
        /// full command, and each continuation frame carries the 0xaf byte plus up to 59 bytes.
        /// </summary>
        const int MAX_BLOC_SIZE = 60;

        /// <summary>
        /// Reads length bytes from offset address of a standard data file. Frames are gathered into
        /// one buffer whose index 0 is left zero, so the buffer looks like a single OK response to
        /// DecryptReadData, which copies, checks or deciphers it according to commMode. Returns
        /// false on BoundaryError, FileNotFound, a transport failure or a response too large for
        /// the buffer.
        /// </summary>
        public bool ReadStandardData(int fileId, int address, int length, DesfireCommMode commMode, out byte[] data)
        {
            // data stays null on every false path; only a successful DecryptReadData fills it.
            data = null;
            var command = new byte[8];
            command[0] = 0xbd;
            command[1] = (byte) fileId;
            // Offset and length are each sent as three little-endian bytes, e.g. length 300
            // (0x12C) goes out as 2C 01 00.
            command[2] = (byte) (address & 0xff);
            command[3] = (byte) ((address & 0xff00) >> 8);
            command[4] = (byte) ((address & 0xff0000) >> 16);
            command[5] = (byte) (length & 0xff);
            command[6] = (byte) ((length & 0xff00) >> 8);
            command[7] = (byte) ((length & 0xff0000) >> 16);
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from ReadStandardData command");
            // Holds the requested length plus two AvgCipherBlocSize blocks, e.g. length 100 gives
            // 132 bytes. Index 0 is never written and stays 0.
            var allData = new byte[length + AvgCipherBlocSize*2];
            // Payload starts at index 1, leaving index 0 as the zero status placeholder.
            int offset = 1;
            // Each pass handles the status of the latest frame. Only OK, a false return or an
            // exception leaves the loop.
            while (true)
            {
                switch ((DesfireStatus) dataReceived[0])
                {
                    #region error

                    case DesfireStatus.PermissionDenied:
                    case DesfireStatus.AuthenticationError:
                        throw new SecurityReaderException(
                            StringUtility.Format("No right to read file {0} in application {1}", fileId,
                                                 ApplicationSelected.IntToHex()));
                    case DesfireStatus.BoundaryError:
                    case DesfireStatus.FileNotFound:
                        return false;

                    #endregion

                    case DesfireStatus.OperationOk:
                        // A frame that would overflow allData makes the read return false instead
                        // of letting Array.Copy throw.
                        if (dataReceived.Length - 1 > allData.Length - offset) return false;
                        Array.Copy(dataReceived, 1, allData, offset, dataReceived.Length - 1);
                        // Trims to the bytes actually received: the placeholder plus every
                        // payload. Example: frames carrying 59 and then 41 payload bytes leave
                        // offset at 60 after the first and give a 101-byte buffer, which in Plain
                        // mode passes 101 - 1 >= 100 for length 100.
                        var dataToDecrypt = new byte[offset + dataReceived.Length - 1];
                        Array.Copy(allData, dataToDecrypt, dataToDecrypt.Length);
                        return DecryptReadData(dataToDecrypt, length, commMode, out data);
                    case DesfireStatus.AdditionalFrame:
                        // Same overflow guard as the OK branch.
                        if (dataReceived.Length - 1 > allData.Length - offset) return false;
                        Array.Copy(dataReceived, 1, allData, offset, dataReceived.Length - 1);
                        // offset moves past this frame's payload so the next frame is appended
                        // after it.
                        offset += dataReceived.Length - 1;
                        // Asks for the next frame. Its status byte replaces the one just handled
                        // and is switched on in the next pass.
                        command = new byte[] {0xaf};
                        if (!CommunicateCommand(command, out dataReceived)) return false;
                        // A continuation reply with no payload after its status ends the read with
                        // false.
                        if (dataReceived.Length < 2) return false;
                        break;
                    default:
                        throw new Exception(StringUtility.Format("Error {0} when reading the file {1} in application {2}",
                                                                 dataReceived[0], fileId,
                                                                 ApplicationSelected.IntToHex()));
                }
            }
        }

        /// <summary>
        /// Reads a file's type, communication mode, access rights and, for standard and backup data
        /// files, its size, each from a fixed position in the response. Under a session the result
        /// also depends on VerifyCmac over the whole response. fileSettings is always a new
        /// instance and may be partly filled even when false is returned.
        /// </summary>
        public bool GetFileSettings(int fileId, out DesfireFileSettings fileSettings)
        {
            fileSettings = new DesfireFileSettings();
            var command = new byte[2];
            command[0] = 0xf5;
            command[1] = (byte) fileId;
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from GetFileSettings command");

            switch ((DesfireStatus) dataReceived[0])
            {
                #region Ok

                case DesfireStatus.OperationOk:
                    // Status plus seven bytes are required for the fields read below, whatever the
                    // file type.
                    if (dataReceived.Length < 8)
                        throw new CommunicationException("No enough data received from GetFileSettings command");
                    fileSettings.FileType = (DesfireFileType) dataReceived[1];
                    fileSettings.CommMode = (DesfireCommMode) dataReceived[2];
                    // Access rights are two little-endian bytes: 34 12 gives 0x1234.
                    fileSettings.AccessRights = (ushort) (dataReceived[3] + (dataReceived[4] << 8));
                    switch (fileSettings.FileType)
                    {
                        case DesfireFileType.StandardDataFile:
                        case DesfireFileType.BackupDataFile:
                            // Size is three little-endian bytes: 00 01 00 gives 256.
                            fileSettings.FileSize = dataReceived[5] + (dataReceived[6] << 8) + (dataReceived[7] << 16);
                            return (_cipher == null || _cipher.VerifyCmac(dataReceived));
                        case DesfireFileType.ValueFileWithBackup:
                        case DesfireFileType.LinearRecordFileWithBackup:
                        case DesfireFileType.CyclicRecordFileWithBackup:
                            // For these types only type, mode and rights are filled, and FileSize
                            // keeps its default.
                            return (_cipher == null || _cipher.VerifyCmac(dataReceived));
                        default:
                            // Any other file type gives false even though the card answered OK.
                            return false; //not managed
                    }

                #endregion

                // Unlike ReadStandardData, a missing file here throws instead of returning false.
                case DesfireStatus.FileNotFound:
                    throw new Exception(StringUtility.Format("File {0} not exist", fileId));
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(
                        StringUtility.Format("No right to read settings of file {0} in application {1}", fileId,
                                             ApplicationSelected.IntToHex()));
                default:
                    throw new Exception(
                        StringUtility.Format("Error {0} when access to settings of file {1} in application {2}",
                                             dataReceived[0], fileId, ApplicationSelected.IntToHex()));
            }
        }

        /// <summary>
        /// Reads the current application's key settings into the caller's object and makes _cipher
        /// match the algorithm the card reports. When there is no cipher, or its algorithm differs,
        /// a new unauthenticated cipher is created and true is returned without a CMAC check. Only
        /// when the existing cipher already matches is the response's CMAC verified.
        /// </summary>
        public bool GetKeySettings(DesfireApplicationSettings applicationSettings)
        {
            var command = new byte[1];
            command[0] = 0x45;
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;

            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from GetKeySettings command");

            switch ((DesfireStatus) dataReceived[0])
            {
                #region Ok

                case DesfireStatus.OperationOk:
                    // Status plus two settings bytes are needed.
                    if (dataReceived.Length < 3)
                        return false;
                    // The first settings byte holds ChangeKeyNumber in its high nibble and four
                    // flags in its low bits. 0x0F gives key number 0 with all four flags true.
                    applicationSettings.ChangeKeyNumber = (byte) ((dataReceived[1] & 0xF0) >> 4);
                    applicationSettings.ConfigurationChangeable = (dataReceived[1] & 0x08) == 0x08;
                    applicationSettings.NeedAuthenticationToCreateDelete = (dataReceived[1] & 0x04) == 0x04;
                    applicationSettings.FreeDirectoryList = (dataReceived[1] & 0x02) == 0x02;
                    applicationSettings.AllowChangeMasterKey = (dataReceived[1] & 0x01) == 0x01;
                    // The second settings byte holds the key count in its low nibble, and its top
                    // two bits pick the algorithm. 0x85 gives 5 keys and value 2, Aes. Bits 4 and
                    // 5 are not read.
                    applicationSettings.KeyCount = (byte) (dataReceived[2] & 0x0F);
                    switch ((dataReceived[2] & 0xC0) >> 6)
                    {
                        case 0:
                            applicationSettings.EncryptionAlgorithm = DesfireCipher.EncryptionAlgorithm.DesOrTripleDes2K;
                            break;
                        case 1:
                            applicationSettings.EncryptionAlgorithm = DesfireCipher.EncryptionAlgorithm.TripleDes3K;
                            break;
                        case 2:
                            applicationSettings.EncryptionAlgorithm = DesfireCipher.EncryptionAlgorithm.Aes;
                            break;
                        // The value 3 maps to no algorithm and gives false, leaving the fields set
                        // above already changed.
                        default:
                            return false;
                    }

                    if ((_cipher == null) || (_cipher.Algorithm != applicationSettings.EncryptionAlgorithm))
                    {
                        // The new cipher replaces any previous one, so a session built for another
                        // algorithm is discarded here.
                        _cipher = _cipherFactory.Create(CommunicateCommand, applicationSettings.EncryptionAlgorithm);
                        return true;
                    }

                    // A three-byte response has nothing after the settings bytes, so it passes
                    // without verification.
                    return _cipher == null || dataReceived.Length == 3 || _cipher.VerifyCmac(dataReceived);

                #endregion

                case DesfireStatus.ApplicationNotFound:
                    return false;
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(
                        StringUtility.Format("No right to read key settings in application {0}",
                                             ApplicationSelected.IntToHex()));
                default:
                    throw new Exception(
                        StringUtility.Format("Error {0} when access to key settings in application {1}",
                                             dataReceived[0], ApplicationSelected.IntToHex()));
            }
        }

        /// <summary>
        /// Turns an OK response buffer (status at index 0, payload from index 1) into exactly
        /// dataLength bytes according to commMode. Plain copies the payload. Mac verifies the CMAC
        /// through the cipher first, then copies. Enciphered hands the whole buffer to the cipher's
        /// DecryptReadCommand. Mac and Enciphered give false without a session, unknown modes give
        /// false, and dataOutput is null on every false return.
        /// </summary>
        private bool DecryptReadData(byte[] dataReceived, int dataLength, DesfireCommMode commMode,
                                     out byte[] dataOutput)
        {
            switch (commMode)
            {
                case DesfireCommMode.Plain:
                    dataOutput = null;
                    // A negative length, or a buffer shorter than status plus dataLength, fails.
                    // Bytes beyond dataLength are left out of the output.
                    if (dataLength < 0 || dataReceived.Length - 1 < dataLength) return false;
                    dataOutput = new byte[dataLength];
                    //dataReceived[0] = 00H
                    Array.Copy(dataReceived, 1, dataOutput, 0, dataOutput.Length);
                    return true;
                case DesfireCommMode.Mac:
                    dataOutput = null;
                    if (_cipher == null) return false;
                    // The CMAC is checked over the full buffer before the first dataLength payload
                    // bytes are copied out.
                    if (!_cipher.VerifyCmacOfReadCommand(dataReceived)) return false;
                    if (dataLength < 0 || dataReceived.Length - 1 < dataLength) return false;
                    dataOutput = new byte[dataLength];
                    Array.Copy(dataReceived, 1, dataOutput, 0, dataOutput.Length);
                    return true;
                case DesfireCommMode.Enciphered:
                    dataOutput = null;
                    return _cipher != null && _cipher.DecryptReadCommand(dataReceived, dataLength, out dataOutput);
                default:
                    dataOutput = null;
                    return false;
            }
        }

        /// <summary>
        /// Block size used only to size the ReadStandardData buffer, which reserves two such blocks
        /// beyond the requested length.
        /// </summary>
        const int AvgCipherBlocSize = 16;

        /// <summary>
        /// Writes data at offset address of a standard data file. The header and data form one
        /// plain command, which is sent as is, with a CMAC added, or enciphered, depending on
        /// commMode. The result is then cut into frames of at most MAX_BLOC_SIZE bytes, sent one
        /// per AdditionalFrame reply. Unlike the read, most error statuses throw rather than return
        /// false.
        /// </summary>
        public bool WriteStandardData(int fileId, int address, DesfireCommMode commMode, byte[] data)
        {
            // Layout: command byte, file id, three-byte offset, three-byte length, then the
            // payload. data must not be null.
            var commandToEncrypt = new byte[8 + data.Length];
            commandToEncrypt[0] = 0x3D;
            commandToEncrypt[1] = (byte) fileId;
            commandToEncrypt[2] = (byte) (address & 0xff);
            commandToEncrypt[3] = (byte) ((address & 0xff00) >> 8);
            commandToEncrypt[4] = (byte) ((address & 0xff0000) >> 16);
            commandToEncrypt[5] = (byte) (data.Length & 0xff);
            commandToEncrypt[6] = (byte) ((data.Length & 0xff00) >> 8);
            commandToEncrypt[7] = (byte) ((data.Length & 0xff0000) >> 16);
            Array.Copy(data, 0, commandToEncrypt, 8, data.Length);
            byte[] fullCommand;
            switch (commMode)
            {
                case DesfireCommMode.Plain:
                    fullCommand = commandToEncrypt;
                    // Plain mode still passes the frame to an existing session's UpdateIv.
                    if (_cipher != null) _cipher.UpdateIv(fullCommand);
                    break;
                case DesfireCommMode.Mac:
                    // Mac and Enciphered need a session; without one the write returns false
                    // before anything is sent.
                    if (_cipher == null) return false;
                    fullCommand = _cipher.AddCmacToWriteCommand(commandToEncrypt);
                    break;
                case DesfireCommMode.Enciphered:
                    if (_cipher == null) return false;
                    // The 8 passed here equals the header size built above, ahead of the payload.
                    fullCommand = _cipher.EncipherWriteCommand(commandToEncrypt, 8);
                    break;
                default:
                    // Only the three known modes are accepted; any other throws before sending.
                    throw new Exception(StringUtility.Format("Communication mode {0} not managed", commMode));
            }

            byte[] commandToSend;
            int pos = 0;
            // A 100-byte full command goes out as its first 60 bytes with pos = 60. A 50-byte
            // command goes out whole.
            if (fullCommand.Length <= MAX_BLOC_SIZE) commandToSend = fullCommand;
            else
            {
                commandToSend = new byte[MAX_BLOC_SIZE];
                Array.Copy(fullCommand, 0, commandToSend, 0, commandToSend.Length);
                pos = MAX_BLOC_SIZE;
            }

            byte[] dataReceived;
            // Each AdditionalFrame reply triggers the next slice. OK, a false return or an
            // exception ends the loop.
            while (true)
            {
                if (!CommunicateCommand(commandToSend, out dataReceived)) return false;
                if (dataReceived.Length < 1)
                    throw new CommunicationException("No data received from WriteStandardData command");
                switch ((DesfireStatus) dataReceived[0])
                {
                    #region Ok

                    case DesfireStatus.OperationOk:
                        // A bare status byte passes. A longer reply under a session must pass
                        // VerifyCmac.
                        return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));

                    #endregion

                    #region error

                    case DesfireStatus.AuthenticationError:
                        throw new SecurityReaderException(
                            StringUtility.Format("No right to write file {0} in application {1}", fileId,
                                                 ApplicationSelected.IntToHex()));
                    case DesfireStatus.BoundaryError:
                        throw
                            new Exception(StringUtility.Format(
                                "Boundary error when writing in file {0} not exist in application {1}", fileId,
                                ApplicationSelected.IntToHex()));
                    case DesfireStatus.FileNotFound:
                        throw new Exception(
                            StringUtility.Format("File {0} not exist in application {1} to write data", fileId,
                                                 ApplicationSelected.IntToHex()));

                    #endregion

                    case DesfireStatus.AdditionalFrame:
                        // Remaining bytes, capped so the frame with its leading 0xaf stays within
                        // MAX_BLOC_SIZE. Continuing the example, 100 - 60 = 40 bytes remain, they
                        // go out as a 41-byte frame, and pos reaches 100.
                        var length = fullCommand.Length - pos;
                        if (length > (MAX_BLOC_SIZE - 1))
                            length = (MAX_BLOC_SIZE - 1);
                        commandToSend = new byte[length + 1]; //avg Ok
                        commandToSend[0] = 0xaf;
                        Array.Copy(fullCommand, pos, commandToSend, 1, length);
                        pos += length;
                        break;
                    default:
                        throw new Exception(StringUtility.Format("Error {0} when writing the file {1} in application {2}",
                                                                 dataReceived[0], fileId,
                                                                 ApplicationSelected.IntToHex()));
                }
            }
        }

        /// <summary>
        /// Creates an application with the given id and two key settings bytes. On OK,
        /// ApplicationSelected becomes the new id without a selection being sent, and _cipher is
        /// left as it was. OutOfEEprom and DuplicateError return false, and permission or
        /// authentication errors throw SecurityReaderException.
        /// </summary>
        public bool CreateApplication(int applicationId, byte keySettings1, byte keySettings2)
        {
            ApplicationSelected = -1;
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[6];
            command[0] = 0xca;
            // Same three-byte little-endian id layout as SelectApplication.
            command[1] = (byte) (applicationId & 0xff);
            command[2] = (byte) ((applicationId & 0xff00) >> 8);
            command[3] = (byte) ((applicationId & 0xff0000) >> 16);
            command[4] = keySettings1;
            command[5] = keySettings2;
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from CreateApplication command");
            switch ((DesfireStatus) dataReceived[0])
            {
                #region Ok

                case DesfireStatus.OperationOk:
                    ApplicationSelected = applicationId;
                    return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));

                #endregion

                #region error

                case DesfireStatus.OutOfEEprom:
                case DesfireStatus.DuplicateError:
                    return false;
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(
                        StringUtility.Format("No right to create application {0}", applicationId.IntToHex()));

                #endregion
                default:
                    throw new Exception(StringUtility.Format("Error {0} when create application {1}", dataReceived[0],
                                                             applicationId.IntToHex()));
            }
        }

        /// <summary>
        /// Creates a standard data file in the current application. ParameterError becomes
        /// ConfigurationException, while OutOfEEprom and DuplicateError return false.
        /// </summary>
        public bool CreateStdDataFile(byte fileId, byte communicationSettings, ushort accessRights, int fileSize)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[8];
            command[0] = 0xcd;
            command[1] = fileId;
            command[2] = communicationSettings;
            // accessRights is sent as two little-endian bytes and fileSize as three. A size of
            // 0x010203 goes out as 03 02 01, and bits above 24 are dropped.
            command[3] = (byte) (accessRights & 0xff);
            command[4] = (byte) ((accessRights & 0xff00) >> 8);
            command[5] = (byte) (fileSize & 0xff);
            command[6] = (byte) ((fileSize & 0xff00) >> 8);
            command[7] = (byte) ((fileSize & 0xff0000) >> 16);
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from CreateStdDataFile command");
            switch ((DesfireStatus) dataReceived[0])
            {
                #region ok

                case DesfireStatus.OperationOk:
                    return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));

                #endregion

                #region error

                case DesfireStatus.OutOfEEprom:
                case DesfireStatus.DuplicateError:
                    return false;
                case DesfireStatus.ParameterError:
                    throw new ConfigurationException("Parameter error");
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(
                        StringUtility.Format("No right to create standard data file {0} in application {1}", fileId,
                                             ApplicationSelected.IntToHex()));

                #endregion
                default:
                    throw new Exception(
                        StringUtility.Format("Error {0} when create standard data file {1} in application {2}",
                                             dataReceived[0], fileId, ApplicationSelected.IntToHex()));
            }
        }

        /// <summary>
        /// Prepares a file for reading in four steps: select the application, read its key settings
        /// to learn the algorithm, authenticate with the key from mediaDataDesfire using a cipher
        /// for that algorithm, then read the file settings. On success it returns the file's
        /// communication mode for ReadStandardData and a null resultMediaData. A missing
        /// application or unusable file settings give false, Plain mode and a copy of mediaData
        /// marked MediaCardDataNotFound.
        /// </summary>
        public bool SelectFile(IMediaData mediaData, MediaDataMifareDesfire mediaDataDesfire,
                               out IMediaData resultMediaData, out DesfireCommMode commMode)
        {
            if (mediaDataDesfire == null) throw new ArgumentNullException("mediaDataDesfire");

            // SelectApplication clears _cipher, so the key settings call below runs without a
            // session and creates a cipher for the reported algorithm.
            if (!SelectApplication(mediaDataDesfire.ApplicationId))
            {
                resultMediaData = new MediaData
                                      {
                                          Action = mediaData.Action,
                                          Name = mediaData.Name,
                                          MediaTypeDatas = mediaData.MediaTypeDatas,
                                          Status = MediaActionStatus.MediaCardDataNotFound,
                                          Value = mediaData.Value
                                      };
                commMode = DesfireCommMode.Plain;
                return false;
            }

            var applicationSettings = new DesfireApplicationSettings();
            // Any false result here, including an algorithm value of 3, is reported as
            // CommunicationException.
            if (!GetKeySettings(applicationSettings)) throw new CommunicationException();
            // A fresh cipher for the same algorithm is created before authenticating, replacing
            // the one GetKeySettings made.
            _cipher = _cipherFactory.Create(CommunicateCommand, applicationSettings.EncryptionAlgorithm);
            // Failed authentication throws with the application id in the message, and _cipher
            // keeps the unauthenticated instance.
            if (_cipher == null || !_cipher.Authenticate(mediaDataDesfire.KeyNumber, mediaDataDesfire.Key))
                throw new SecurityReaderException(StringUtility.Format("Authentication failed {0}",
                                                                       mediaDataDesfire.ApplicationId));
            DesfireFileSettings fileSettings;
            // Runs under the new session, so the file settings response is CMAC-checked.
            if (!GetFileSettings(mediaDataDesfire.FileId, out fileSettings))
            {
                commMode = DesfireCommMode.Plain;
                resultMediaData = new MediaData
                                      {
                                          Action = mediaData.Action,
                                          Name = mediaData.Name,
                                          MediaTypeDatas = mediaData.MediaTypeDatas,
                                          Status = MediaActionStatus.MediaCardDataNotFound,
                                          Value = mediaData.Value
                                      };
                return false;
            }
            resultMediaData = null;
            commMode = fileSettings.CommMode;
            return true;
        }

        /// <summary>
        /// Reads the card UID as an enciphered seven-byte answer through DecryptReadData, so it
        /// needs a session and returns false without one. The bytes come back reversed: deciphered
        /// 01 02 03 04 05 06 07 becomes 07 06 05 04 03 02 01.
        /// </summary>
        public bool GetCardUid(out byte[] uid)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[1];
            command[0] = 0x51;
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived))
            {
                uid = null;
                return false;
            }
            // A reply needs at least one byte after the status; anything shorter gives false
            // before the status is examined.
            if (dataReceived.Length < 2)
            {
                uid = null;
                return false;
            }

            switch ((DesfireStatus) dataReceived[0])
            {
                case DesfireStatus.OperationOk:
                    byte[] uidData;
                    var result = DecryptReadData(dataReceived, 7, DesfireCommMode.Enciphered, out uidData);
                    if (result)
                    {
                        uid = new byte[uidData.Length];
                        for (int i = 0; i < uidData.Length; i++)
                            uid[i] = uidData[uidData.Length - 1 - i];
                    }
                    else
                        uid = null;
                    return result;
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException("No right to get card uid");
                default:
                    throw new Exception(StringUtility.Format("Error {0} when get card uid", dataReceived[0]));
            }
        }

        /// <summary>
        /// Builds the configuration option byte: formatCard adds 0x01 and randomId adds 0x02, so
        /// both give 0x03. The command is always enciphered, so it needs a session and returns
        /// false before sending without one.
        /// </summary>
        public bool SetConfiguration(bool formatCard, bool randomId)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[3];
            command[0] = 0x5c;
            command[1] = 0x00;
            command[2] = 0x00;
            if (formatCard) command[2] += 0x01;
            if (randomId) command[2] += 0x02;
            if (_cipher == null) return false;
            // The 2 equals the number of bytes ahead of the option byte.
            byte[] encipheredCommand = _cipher.EncipherWriteCommand(command, 2);

            byte[] dataReceived;
            if (!CommunicateCommand(encipheredCommand, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from SetConfiguration command");
            switch ((DesfireStatus) dataReceived[0])
            {
                case DesfireStatus.OperationOk:
                    return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException("No right to set configuration");
                default:
                    throw new Exception(StringUtility.Format("Error {0} when set configuration", dataReceived[0]));
            }
        }

        /// <summary>
        /// Delegates the key change to the cipher together with ApplicationSelected, and returns
        /// false when there is no session.
        /// </summary>
        public bool ChangeKey(int keyNumber, int keyVersion, byte[] newKeyValue, byte[] oldKeyValue)
        {
            return _cipher != null &&
                   _cipher.ChangeKey(ApplicationSelected, keyNumber, keyVersion, newKeyValue, oldKeyValue);
        }

        /// <summary>
        /// Authenticates with keyNumber and keyValue. With no session, or when cypherUnknown is
        /// true, it tries a new AES cipher, then a new DES/2K3DES cipher, and keeps the first that
        /// succeeds; TripleDes3K is not tried. If both fail, the DES/2K3DES cipher stays in _cipher
        /// and the last line tries it once more. Otherwise the existing cipher's algorithm is used.
        /// </summary>
        public bool Authenticate(int keyNumber, byte[] keyValue, bool cypherUnknown)
        {
            // The non-short-circuit | evaluates both sides, but both are plain reads, so the
            // outcome matches ||.
            if ((_cipher == null) | cypherUnknown)
            {
                _cipher = _cipherFactory.Create(CommunicateCommand, DesfireCipher.EncryptionAlgorithm.Aes);
                if (_cipher.Authenticate(keyNumber, keyValue)) return true;
                _cipher = _cipherFactory.Create(CommunicateCommand, DesfireCipher.EncryptionAlgorithm.DesOrTripleDes2K);
                if (_cipher.Authenticate(keyNumber, keyValue)) return true;
            }
            return _cipher != null && _cipher.Authenticate(keyNumber, keyValue);
        }

        /// <summary>
        /// The cipher sends this command itself, so without a session it returns false.
        /// </summary>
        public bool ChangeKeySettings(int keySettings)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            return (_cipher != null && _cipher.ChangeKeySettings(keySettings));
        }

        /// <summary>
        /// Deletes an application. ApplicationSelected is reset to -1 and not restored, even on
        /// success, and _cipher is kept. Unlike SelectApplication, ApplicationNotFound throws here.
        /// </summary>
        public bool DeleteApplication(int applicationId)
        {
            ApplicationSelected = -1;
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[4];
            command[0] = 0xda;
            // Same three-byte little-endian id layout as SelectApplication.
            command[1] = (byte) (applicationId & 0xff);
            command[2] = (byte) ((applicationId & 0xff00) >> 8);
            command[3] = (byte) ((applicationId & 0xff0000) >> 16);
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from DeleteApplication command");
            switch ((DesfireStatus) dataReceived[0])
            {
                case DesfireStatus.OperationOk:
                    return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));
                case DesfireStatus.ApplicationNotFound:
                    throw new Exception(StringUtility.Format("Application {0} not exists", applicationId.IntToHex()));
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to delete application {0}",
                                                                           applicationId.IntToHex()));
                default:
                    throw new Exception(StringUtility.Format("Error {0} when delete application {1}", dataReceived[0],
                                                             applicationId.IntToHex()));
            }
        }

        /// <summary>
        /// Deletes a file from the current application. FileNotFound throws, unlike the false it
        /// gives in ReadStandardData.
        /// </summary>
        public bool DeleteFile(int fileId)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[2];
            command[0] = 0xdf;
            command[1] = (byte) fileId;

            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from DeleteFile command");
            switch ((DesfireStatus) dataReceived[0])
            {
                case DesfireStatus.OperationOk:
                    return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));
                case DesfireStatus.FileNotFound:
                    throw new Exception(StringUtility.Format("File {0} not exists", fileId));
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to delete file {0} from application {1}",
                                                                           fileId, ApplicationSelected.IntToHex()));
                default:
                    throw new Exception(
                        StringUtility.Format("Error {0} when delete file {1} from application {2}", dataReceived[0],
                                             fileId, ApplicationSelected.IntToHex()));
            }
        }

        /// <summary>
        /// Sends the format command and leaves ApplicationSelected and _cipher unchanged. A longer
        /// OK reply under a session must pass VerifyCmac.
        /// </summary>
        public bool FormatPicc()
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[1];
            command[0] = 0xfc;
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;
            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from FormatPicc command");
            switch ((DesfireStatus) dataReceived[0])
            {
                case DesfireStatus.OperationOk:
                    return (_cipher == null || dataReceived.Length == 1 || _cipher.VerifyCmac(dataReceived));
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException("No right to format PICC");
                default:
                    throw new Exception(StringUtility.Format("Error {0} when format PICC", dataReceived[0]));
            }
        }

        /// <summary>
        /// Lists application ids as hex strings. Ids arrive three bytes each after the status byte,
        /// possibly over several frames chained by AdditionalFrame. Ids from every frame are
        /// collected, but only the final OK frame is checked for a CMAC. applicationIds is a new
        /// list even when false is returned, and may then hold ids from earlier frames.
        /// </summary>
        public bool GetApplicationIds(out IStringList applicationIds)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[1];
            command[0] = 0x6a;
            if (_cipher != null) _cipher.UpdateIv(command);
            applicationIds = new StringList();

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;

            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from GetApplicationIds command");

            while (true)
            {
                switch ((DesfireStatus) dataReceived[0])
                {
                    #region error

                    case DesfireStatus.PermissionDenied:
                    case DesfireStatus.AuthenticationError:
                        throw new SecurityReaderException(StringUtility.Format("No right to read applications IDs"));
                    #endregion

                    case DesfireStatus.OperationOk:
                        // A CMAC is assumed when the final frame is longer than 8 bytes and its
                        // payload length is not a multiple of 3. Two ids plus an 8-byte CMAC give
                        // 1 + 6 + 8 = 15 bytes, and 14 % 3 = 2, so the last 8 bytes are cut,
                        // leaving 7. Without a CMAC, 1 + 6 = 7 bytes fails the first test.
                        bool withCmac = (dataReceived.Length > 8) && ((dataReceived.Length - 1)%3 != 0);
                        byte[] dataOk;
                        if (withCmac)
                        {
                            dataOk = new byte[dataReceived.Length - 8];
                            Array.Copy(dataReceived, 0, dataOk, 0, dataReceived.Length - 8);
                        }
                        else
                            dataOk = dataReceived;
                        AddApplicationIds(applicationIds, dataOk);
                        // The CMAC is verified over the full frame, status included.
                        return (_cipher == null || !withCmac || _cipher.VerifyCmac(dataReceived));
                    case DesfireStatus.AdditionalFrame:
                        // Continuation frames are parsed the same way.
                        AddApplicationIds(applicationIds, dataReceived);
                        command = new byte[] {0xaf};
                        if (!CommunicateCommand(command, out dataReceived)) return false;
                        // A continuation reply with no payload after its status ends the listing
                        // with false.
                        if (dataReceived.Length < 2) return false;
                        break;
                    default:
                        throw new Exception(StringUtility.Format("Error {0} when reading the application IDs",
                                                                 dataReceived[0]));
                }
            }
        }

        /// <summary>
        /// Reads (data.Length - 1) / 3 ids starting at index 1 and reverses each id's byte order
        /// before hex conversion: 00 56 34 12 yields the bytes 12 34 56. Leftover bytes that do not
        /// fill a whole id are skipped.
        /// </summary>
        private static void AddApplicationIds(IStringList applicationIds, byte[] data)
        {
            for (int i = 0; i < (data.Length - 1)/3; i++)
            {
                var dataId = new byte[3];
                for (int j = 0; j < 3; j++)
                    dataId[j] = data[(i*3) + 3 - j];
                applicationIds.Add(dataId.ByteArrayToHex());
            }
        }

        /// <summary>
        /// Lists the current application's file ids as hex strings, one byte each after the status,
        /// from a single frame.
        /// </summary>
        public bool GetFileIds(out IStringList fileIds)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[1];
            command[0] = 0x6f;
            if (_cipher != null) _cipher.UpdateIv(command);
            fileIds = new StringList();

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived)) return false;

            if (dataReceived.Length < 1)
                throw new CommunicationException("No data received from GetFileIds command");

            switch ((DesfireStatus) dataReceived[0])
            {
                case DesfireStatus.OperationOk:
                    bool withCmac = false;
                    // The scan also covers the status byte at index 0.
                    foreach (byte b in dataReceived)
                    {
                        // file IDs (in any order) are below 20H: a byte above is part of the session's CMAC
                        if (b >= 0x20)
                        {
                            withCmac = true;
                            break;
                        }
                    }
                    byte[] dataOk;
                    // When a CMAC is assumed, the last 8 bytes are removed before ids are read.
                    if (withCmac)
                    {
                        dataOk = new byte[dataReceived.Length - 8];
                        Array.Copy(dataReceived, 0, dataOk, 0, dataReceived.Length - 8);
                    }
                    else
                        dataOk = dataReceived;
                    // Index 0 holds the status, so ids start at 1.
                    for (int i = 1; i < dataOk.Length; i++)
                        fileIds.Add(dataOk[i].FromByteToHex());
                    return (_cipher == null || !withCmac || _cipher.VerifyCmac(dataReceived));
                case DesfireStatus.PermissionDenied:
                case DesfireStatus.AuthenticationError:
                    throw new SecurityReaderException(StringUtility.Format("No right to read file IDs"));
                default:
                    throw new Exception(StringUtility.Format("Error {0} when reading the file IDs", dataReceived[0]));
            }
        }


        /// <summary>
        /// Runs a three-frame exchange and returns seven bytes from the third reply. The first two
        /// replies are used only for their status, which must be AdditionalFrame. The third must be
        /// OperationOk with at least 8 bytes; anything else gives false with a null out value. No
        /// CMAC check is made.
        /// </summary>
        public bool GetVersion(out byte[] uid)
        {
            if (CommunicateCommand == null) throw new NullReferenceException("CommunicateCommand");
            var command = new byte[1];
            command[0] = 0x60;
            if (_cipher != null) _cipher.UpdateIv(command);

            byte[] dataReceived;
            if (!CommunicateCommand(command, out dataReceived) || dataReceived.Length < 1 || (DesfireStatus) dataReceived[0] != DesfireStatus.AdditionalFrame)
            {
                uid = null;
                return false;
            }

            // The same continuation frame asks for both the second and the third reply.
            command = new byte[] {0xaf};

            byte[] dataReceived2;
            if (!CommunicateCommand(command, out dataReceived2) || dataReceived2.Length < 1 || (DesfireStatus) dataReceived2[0] != DesfireStatus.AdditionalFrame)
            {
                uid = null;
                return false;
            }

            byte[] dataReceived3;
            if (!CommunicateCommand(command, out dataReceived3) || dataReceived3.Length < 8 || (DesfireStatus) dataReceived3[0] != DesfireStatus.OperationOk)
            {
                uid = null;
                return false;
            }

            // Bytes 1 to 7 of the third reply are reversed: uid[0] is byte 7 and uid[6] is byte 1.
            // Bytes after index 7 are ignored.
            uid = new byte[7];
            for (int i = 0; i < 7; i++)
                uid[i] = dataReceived3[7 - i];

            return true;
        }

        #endregion
    }
}
