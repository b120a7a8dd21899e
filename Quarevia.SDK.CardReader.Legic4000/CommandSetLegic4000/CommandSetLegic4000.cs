/*
 * Drives a card reader over an IDeviceAccess byte stream by turning typed calls into framed
 * request packets and decoding status-coded replies. Each command method builds a payload whose
 * first byte is a Command code; AddSizeAndCrc adds a length byte in front and a CRC16 at the end,
 * and SendCommand writes the frame. ReceiveResponse then gathers chunks until the declared length
 * has arrived and checks the CRC. Replies echo the command code at index 1 and carry a status at
 * index 2, which each method maps to true, false or an exception. Init must run before Open, and
 * Open before any command. SearchTxp2 and SearchSegment record state that GetInfo and the
 * Read/Write error messages rely on later.
 */
using System;
using System.IO;
using System.Linq;


using Quarevia.SDK.CardReader.Commons.Cryptography.Crc16;
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status;
using Quarevia.SDK.Contracts.Access.DeviceAccess;


namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000
{
    /// <summary>
    /// CommandSet class for 4000 iDO
    /// </summary>
    public class CommandSetLegic4000 : ICommandSetLegic4000
    {
        #region members

        /// <summary>
        /// Opcodes sent as the first payload byte, just after the length byte. Every response check
        /// compares the echoed byte at response[1] with the same value, so changing a value here
        /// changes both the request and its validation.
        /// </summary>
        private enum Command
        {
            ApplState = 0x00,
            SearchTxp2 = 0x17,
            SelectTxp = 0x02,
            SearchSegment = 0x03,
            Write = 0x04,
            Read = 0x05,
            Envelope = 0x08,
            GetIdb = 0x0A,
            SetMasterTimeout = 0x0E,
            AddMasterData = 0x0F,
            GetInfo = 0x14,
            AddSegment = 0x15,
            RemoveSegment = 0x16,
            SetUserKey = 0x1A,
            AuthenticateTxp = 0x20,
            Mifare = 0x23,
        }

        /// <summary>
        /// Read timeout passed to ReceiveResponse by the one-argument SendCommand overload, which
        /// most commands use.
        /// </summary>
        private const int CommandTimeout = 5000; // 5 secondes
        /// <summary>
        /// Longer read timeout, passed explicitly by AddSegment, RemoveSegment,
        /// SetMasterDataTimeout, AddMasterData and GetInfo.
        /// </summary>
        private const int CommandSegmentTimeout = 30000; // 30 secondes
        /// <summary>
        /// Set only by Init. Open, Close and SendCommand throw DriverNotInstalledException while it
        /// is still null.
        /// </summary>
        private IDeviceAccess _readerAccess;
        /// <summary>
        /// RF standard of the last SearchTxp2 that returned Ok. GetInfo's tag 2 decoding branches
        /// on it; until a search succeeds it holds the enum's default value.
        /// </summary>
        private RfStd _rfStdSelected;
        /// <summary>
        /// Stamp of the last segment found by SearchSegment with status Ok. It is only read to
        /// build the messages of authorization errors in Read and Write, and until a search
        /// succeeds it prints as empty hex.
        /// </summary>
        private byte[] _segmentSelected = new byte[0];

        #endregion

        #region ICommandSetLegic Members

        /// <summary>
        /// Only stores the access and sets its write timeout; the port is not opened here. Calling
        /// Init again replaces the access without closing the previous one.
        /// </summary>
        public void Init(IDeviceAccess readerAccess)
        {
            
            _readerAccess = readerAccess;
            _readerAccess.WriteTimeout = 300;
            
        }
         
        /// <summary>
        /// Opens the port if needed, then resets the reader's application state to idle, so Open is
        /// also the way to recover after SendCommand has closed the port following an IOException.
        /// </summary>
        public void Open()
        {
            if (_readerAccess == null)
            {
                throw new DriverNotInstalledException("_readerAccess not initialized");
            }

            // An already open port skips the open attempt, but the idle reset below is still sent.
            if (_readerAccess.IsOpen == false)
            {
                try
                {
                    _readerAccess.Open();
                    // Open() may return without throwing and still leave the port closed, so
                    // IsOpen is checked again afterwards.
                    if (_readerAccess.IsOpen == false)
                    {
                        // This throw is inside the try, so one of the catch clauses below catches
                        // it and wraps it in a new CannotOpenPortException.
                        throw new CannotOpenPortException(StringUtility.Format("Cannot open {0}.", _readerAccess.Name));
                    }
                }
                catch (IOException ex)
                {
                    // An IOException from Open is reported as the port not existing.
                    throw new CannotOpenPortException(StringUtility.Format("{0} doesn't exist.", _readerAccess.Name), ex);
                }
                catch (Exception ex)
                {
                    throw new CannotOpenPortException(StringUtility.Format("Cannot open {0}.", _readerAccess.Name),ex);
                }
            }
            // The Idle sub-command's result is discarded: a WrongApplicationState reply does not
            // make Open fail, while error statuses still throw CommunicationException from
            // ApplState.
            ApplState(SubCmd.Idle, out _);
        }

        /// <summary>
        /// Throws if Init was never called. On a port that is already closed it does nothing.
        /// </summary>
        public void Close()
        {
            if (_readerAccess == null)
            {
                throw new DriverNotInstalledException("_readerAccess not initialized");
            }
            if (_readerAccess.IsOpen)
            {
                _readerAccess.Close();
            }
        }

        /// <summary>
        /// Sends the two-byte payload (opcode, sub-command), which makes a five-byte frame. The
        /// reply must hold at least length, command, status, state and the two CRC bytes, hence the
        /// minimum of 6. It returns true on Ok and false on WrongApplicationState; other statuses
        /// throw.
        /// </summary>
        public bool ApplState(SubCmd subCmd, out ApplState applState)
        {
            //envoie de la commande
            byte[] command = new byte[2];
            command[0] = (byte) Command.ApplState;
            command[1] = (byte) subCmd;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command);

            //test de l'integrité de la réponse
            if (data.Length < 6)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.ApplState)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.ApplState));
            }

            // The out state is read from the byte after the status before the status is examined,
            // so a caller still receives it when the method returns false, as SearchTxp2 uses in
            // its error message.
            applState = (ApplState) data[3];
            StatusApplState statusApplState = (StatusApplState) data[2];
            switch (statusApplState)
            {
                case StatusApplState.Ok:
                    return true;

                case StatusApplState.WrongApplicationState:
                    return false;

                case StatusApplState.GeneralError:
                case StatusApplState.WrongCommandLength:
                case StatusApplState.WrongParameterValue:
                    // Known error statuses are formatted by enum name; the default branch below
                    // prints the raw status byte because the value has no named member.
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusApplState));

                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Search card
        /// </summary>
        /// <param name="rfStd">Type of card to search</param>
        /// <returns>Contains one or more <seealso cref="Txp2Data"/></returns>
        public IObjectList SearchTxp2(RfStd rfStd)
        {
            //envoie de la commande
            byte[] command = AddSizeAndCrc(new byte[] {(byte) Command.SearchTxp2, (byte) rfStd});
            // The payload is the opcode plus the RF standard to search for. The reply carries zero
            // or more card entries after the status byte, followed by the CRC.
            byte[] data = SendCommand(command);

            //test de l'integrité de la réponse
            if (data.Length < 5)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.SearchTxp2)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.SearchTxp2));
            }

            // Each entry starts at index: one leading byte that is not read, a length byte L, then
            // L bytes of tag-length-value fields that GetTxp2Data decodes. The next entry starts L
            // + 2 bytes later. For example, an entry at 3 with L = 9 has its fields at 5..13, and
            // the next entry starts at 14.
            ObjectList txp2s = new ObjectList();
            StatusSearchTxp2 statusSearchTxp2 = (StatusSearchTxp2) data[2];
            switch (statusSearchTxp2)
            {
                case StatusSearchTxp2.Ok:
                    {
                        int index = 3;
                        do
                        {
                            byte length = data[index + 1];
                            if (index + length > data.Length) break; //ignore les erreurs
                            txp2s.Add(GetTxp2Data(rfStd, data, index + 2, length));
                            index += length + 2;
                        } while (index < data.Length - 2);
                        // Only a successful search updates the remembered RF standard that GetInfo
                        // later uses.
                        _rfStdSelected = rfStd;
                        return txp2s;
                    }
                case StatusSearchTxp2.GeneralError:
                case StatusSearchTxp2.WrongCommandLength:
                case StatusSearchTxp2.WrongParameterValue:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusSearchTxp2));
                // On a wrong application state the reader is reset to idle and the whole search is
                // resent recursively. If the reset itself reports a wrong state, the state it
                // returned goes into the exception message.
                case StatusSearchTxp2.WrongApplicationState:
                    {
                        ApplState applState;
                        if (ApplState(SubCmd.Idle, out applState))
                        {
                            return SearchTxp2(rfStd);
                        }
                        else
                        {
                            throw new CommunicationException(StringUtility.Format("Wrong application state " + applState));
                        }
                    }
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Decodes tag-length-value records from position up to position + length: a tag byte, a
        /// value length byte, then the value. Unknown tags are skipped by stepping over their
        /// length. Because this is a do-while, one record is read even when length is 0.
        /// </summary>
        private static Txp2Data GetTxp2Data(RfStd rfStd, byte[] data, int position, int length)
        {
            Txp2Data txp2 = new Txp2Data() {RfStd = rfStd};
            int index = position;
            do
            {
                switch ((TxpTag) data[index])
                {
                    case TxpTag.Uid:
                        // UID, ATS and historical bytes are copied into new arrays sized by the
                        // record's own length byte.
                        txp2.Uid = new byte[data[index + 1]];
                        Array.Copy(data, index + 2, txp2.Uid, 0, txp2.Uid.Length);
                        break;
                    case TxpTag.SakAndAtqa:
                        txp2.Sak = data[index + 2];
                        // ATQA is read big-endian from the two bytes after SAK, so the bytes 0x04,
                        // 0x00 give 0x0400 = 1024.
                        txp2.Atqa = (data[index + 3] << 8) + data[index + 4];
                        break;
                    case TxpTag.Ats:
                        txp2.Ats = new byte[data[index + 1]];
                        Array.Copy(data, index + 2, txp2.Ats, 0, txp2.Ats.Length);
                        break;
                    case TxpTag.AtsHistoricalBytes:
                        txp2.AtsHistoricalBytes = new byte[data[index + 1]];
                        Array.Copy(data, index + 2, txp2.AtsHistoricalBytes, 0, txp2.AtsHistoricalBytes.Length);
                        break;
                    case TxpTag.Mcc:
                        txp2.Mcc = data[index + 2];
                        break;
                }
                // Moves past the tag byte, the length byte and the value. A UID record at index 10
                // with length 7 puts the next record at 19.
                index += data[index + 1] + 2;
            } while (index < position + length);
            return txp2;
        }

        /// <summary>
        /// The payload is opcode, RF standard, card index from the search list, mode and speed.
        /// Only the ValidSam63/ValidSam64 statuses cause further reader traffic.
        /// </summary>
        public bool SelectTxp(RfStd rfStd, byte index, SelectTxpMode mode, TxpSpeed speed, out TxpType txpType)
        {
            //envoie de la commande
            byte[] command = new byte[5];
            command[0] = (byte) Command.SelectTxp;
            command[1] = (byte) rfStd;
            command[2] = index;
            command[3] = (byte) mode;
            command[4] = (byte) speed;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command);

            //test de l'integrité de la réponse
            if (data.Length < 5)
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            if (data[1] != (byte) Command.SelectTxp)
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.SelectTxp));

            // The card type comes from the byte after the status, whatever that status is, so it
            // is also set when the method returns false.
            txpType = (TxpType) data[3];
            StatusSelectTxp status = (StatusSelectTxp) data[2];

            // Three statuses count as success, four as a plain failure (false), and parameter or
            // state errors throw. Unlike SearchTxp2, a wrong application state is not retried
            // here.
            switch (status)
            {
                case StatusSelectTxp.Ok:
                case StatusSelectTxp.UserSpecificSam:
                case StatusSelectTxp.ValidSamAlreadyUpdated:
                    return true;
                case StatusSelectTxp.GeneralError:
                case StatusSelectTxp.MasterTokenNotSupported:
                case StatusSelectTxp.NoTxpResponse:
                case StatusSelectTxp.SamError:
                    return false;
                case StatusSelectTxp.ValidSam63:
                case StatusSelectTxp.ValidSam64:
                    {
                        ApplState applstat;
                        // For these two statuses the reader is sent SamHandle and then SamAccept,
                        // in that order. Their results are ignored and the selection is reported
                        // as successful.
                        ApplState(SubCmd.SamHandle, out applstat);
                        ApplState(SubCmd.SamAccept, out applstat);
                        return true;
                    }
                case StatusSelectTxp.WrongApplicationState:
                case StatusSelectTxp.WrongCommandLength:
                case StatusSelectTxp.WrongParameterValue:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", status));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Searches from segment 0 for the given stamp, with any segment type, and discards the
        /// details. Because stamp is a by-value parameter here, the caller's variable keeps its
        /// array even though the inner call replaces the reference.
        /// </summary>
        public bool SearchSegment(byte[] stamp)
        {
            byte numSegment = 0x00;
            SegType segType = SegType.IgnoreType;
            byte functionLevel;
            int dataLength;
            AmpType typeOfMaster;

            return SearchSegment(ref numSegment, ref segType, ref stamp, out functionLevel, out dataLength, out typeOfMaster);
        }

        /// <summary>
        /// Request: opcode, starting segment number, segment type, stamp length, stamp bytes.
        /// Reply: length, command, status, segment number, type, master type, stamp length n, n
        /// stamp bytes, function level, two data-length bytes, CRC. With n = 0 that is 11 bytes,
        /// which is the minimum checked below.
        /// </summary>
        public bool SearchSegment(ref byte numSegment, ref SegType segmentType, ref byte[] stamp, out byte functionLevel, out int dataLength, out AmpType typeOfMaster)
        {
            //envoie de la commande
            byte[] command = new byte[4 + stamp.Length];
            command[0] = (byte) Command.SearchSegment;
            command[1] = numSegment;
            command[2] = (byte) segmentType;
            command[3] = (byte) stamp.Length;
            stamp.CopyTo(command, 4);
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command);

            //test de l'integrité de la réponse
            if (data.Length < 11)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.SearchSegment)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.SearchSegment));
            }

            //remplissage des parametres de sortie
            numSegment = data[3];
            segmentType = (SegType) data[4];
            typeOfMaster = (AmpType) data[5];

            // The stamp reference is replaced by the stamp the reader reports. Callers that passed
            // a prefix get the full stamp back.
            stamp = new byte[data[6]];
            Array.Copy(data, 7, stamp, 0, stamp.Length);

            functionLevel = data[7 + stamp.Length];
            // The data length is big-endian after the function level. With a 3-byte stamp the
            // bytes sit at 11 and 12; 0x01, 0x00 gives 256.
            dataLength = (data[8 + stamp.Length] << 8) + data[9 + stamp.Length];

            StatusSearchSegment statusSearchSegment = (StatusSearchSegment) data[2];
            switch (statusSearchSegment)
            {
                case StatusSearchSegment.Ok:
                    // A clone is stored because the same array is handed back to the caller
                    // through the ref parameter and could be modified there.
                    _segmentSelected = (byte[]) stamp.Clone();
                    return true;
                case StatusSearchSegment.GeneralError:
                    // RemoveSegment(byte[]) relies on this false to mean that no matching segment
                    // exists.
                    return false;
                case StatusSearchSegment.NoTxpResponse:
                    throw new ReadCardException(StringUtility.Format("Search segment error: TXP not in the field"));
                case StatusSearchSegment.WrongCommandLength:
                case StatusSearchSegment.WrongParameterValue:
                case StatusSearchSegment.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusSearchSegment));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Reads at most 200 bytes per call; larger requests are silently capped, and the reader
        /// may return fewer bytes. The 16-bit address is sent big-endian, so 0x0123 becomes the
        /// bytes 0x01, 0x23 and higher bits are dropped.
        /// </summary>
        public bool Read(int address, int length, out byte[] data)
        {
            //envoie de la commande
            if (length > 200)
            {
                length = 200;
            }

            byte[] command = new byte[4];
            command[0] = (byte) Command.Read;
            command[1] = (byte) ((address >> 8) & 0xFF);
            command[2] = (byte) (address & 0xFF);
            command[3] = (byte) length;
            command = AddSizeAndCrc(command);
            byte[] response = SendCommand(command);

            //test de l'integrité de la réponse
            if (response.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(response)));
            }
            if (response[1] != (byte) Command.Read)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", response[1], (byte) Command.Read));
            }

            //remplissage des parametres de sortie
            data = new byte[response[3]];
            Array.Copy(response, 4, data, 0, data.Length);

            StatusRead statusRead = (StatusRead) response[2];
            switch (statusRead)
            {
                case StatusRead.Ok:
                    return true;
                case StatusRead.GeneralError:
                case StatusRead.NoTxpResponse:
                    // A general error is reported with the same exception as a missing card.
                    throw new ReadCardException(StringUtility.Format("Read error: TXP not in the field"));
                case StatusRead.AuthorizationMissing:
                    // The message names the stamp from the last successful SearchSegment, which is
                    // not necessarily the segment the reader actually checked.
                    throw new SecurityReaderException(StringUtility.Format("No right to read segment {0}", ConvertString.ByteArrayToHex(_segmentSelected)));
                case StatusRead.WrongCommandLength:
                case StatusRead.WrongParameterValue:
                case StatusRead.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusRead));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", response[2]));
            }
        }

        /// <summary>
        /// An empty array returns true without sending anything. Since every non-Ok status throws,
        /// the result is either true or an exception.
        /// </summary>
        public bool Write(int address, byte[] data)
        {
            if (data.Length == 0)
            {
                return true;
            }
            // A 249-byte chunk makes a 253-byte payload, and adding the 2 CRC bytes gives a length
            // byte of 255. Longer data is split recursively: 600 bytes become 249 at address, then
            // 249 at address + 249, then 102 at address + 498.
            if (data.Length > 249)
            {
                // the length byte of a frame counts at most 249 data bytes
                return Write(address, data.Take(249).ToArray()) && Write(address + 249, data.Skip(249).ToArray());
            }

            //envoie de la commande
            byte[] command = new byte[4 + data.Length];
            command[0] = (byte) Command.Write;
            command[1] = (byte) ((address >> 8) & 0xFF);
            command[2] = (byte) (address & 0xFF);
            // The length byte is followed by the data bytes, then AddSizeAndCrc wraps the frame.
            command[3] = (byte) data.Length;
            data.CopyTo(command, 4);
            command = AddSizeAndCrc(command);
            byte[] response = SendCommand(command);

            //test de l'integrité de la réponse
            if (response.Length < 3)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(response)));
            }
            if (response[1] != (byte) Command.Write)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", response[1], (byte) Command.Write));
            }

            StatusWrite statusWrite = (StatusWrite) response[2];
            switch (statusWrite)
            {
                case StatusWrite.Ok:
                    return true;
                case StatusWrite.GeneralError:
                case StatusWrite.NoTxpResponse:
                    // A general error is reported with the same exception as a missing card, as in
                    // Read.
                    throw new ReadCardException(StringUtility.Format("Write error: TXP not in the field"));
                case StatusWrite.AuthorizationMissing:
                    throw new SecurityReaderException(StringUtility.Format("No right to write segment {0}", ConvertString.ByteArrayToHex(_segmentSelected)));
                case StatusWrite.WrongCommandLength:
                case StatusWrite.WrongParameterValue:
                case StatusWrite.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusWrite));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", response[2]));
            }
        }

        /// <summary>
        /// Passes raw bytes to the card through the reader and returns the card's answer. The
        /// request carries the data length in one byte. The reply holds length, command, status,
        /// byte count, then the data and the CRC.
        /// </summary>
        public bool Envelope(byte[] dataToSend, out byte[] dataReceived)
        {
            //envoie de la commande
            byte[] command = new byte[2 + dataToSend.Length];
            command[0] = (byte) Command.Envelope;
            command[1] = (byte) dataToSend.Length;
            dataToSend.CopyTo(command, 2);
            command = AddSizeAndCrc(command);
            byte[] response = SendCommand(command);

            //test de l'integrité de la réponse
            if (response.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(response)));
            }
            if (response[1] != (byte) Command.Envelope)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", response[1], (byte) Command.Envelope));
            }

            //remplissage des parametres de sortie
            dataReceived = new byte[response[3]];
            Array.Copy(response, 4, dataReceived, 0, dataReceived.Length);

            StatusEnvelope statusEnvelope = (StatusEnvelope) response[2];
            switch (statusEnvelope)
            {
                case StatusEnvelope.Ok:
                    return true;
                case StatusEnvelope.GeneralError:
                case StatusEnvelope.NoTxpResponse:
                case StatusEnvelope.TxpAnswerError:
                    // General error, missing card and a bad answer from the card all map to the
                    // same exception and message.
                    throw new ReadCardException(StringUtility.Format("Envelope error: TXP not in the field"));
                case StatusEnvelope.WrongCommandLength:
                case StatusEnvelope.WrongParameterValue:
                case StatusEnvelope.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusEnvelope));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", response[2]));
            }
        }

        /// <summary>
        /// Queries the reader's identification block with the Versions tag. The fields are read at
        /// fixed offsets, the reader type at 5 and four firmware bytes at 10..13, which is why at
        /// least 14 bytes are required.
        /// </summary>
        public bool GetIdbVersions(out ReaderType readerType, out byte[] firmwareVersion)
        {
            //envoie de la commande
            byte[] command = new byte[2];
            command[0] = (byte) Command.GetIdb;
            command[1] = (byte) Tag.Versions;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command);

            //test de l'integrité de la réponse
            if (data.Length < 14)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.GetIdb)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.GetIdb));
            }

            //remplissage des parametres de sortie
            readerType = (ReaderType) data[5];
            firmwareVersion = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                firmwareVersion[i] = data[10 + i];
            }
            // Every status other than Ok throws, so a normal return value is always true.
            StatusGetIdb statusGetIdb = (StatusGetIdb) data[2];
            switch (statusGetIdb)
            {
                case StatusGetIdb.Ok:
                    return true;
                case StatusGetIdb.GeneralError:
                case StatusGetIdb.ParameterOutOfRange:
                case StatusGetIdb.WrongCommandLength:
                case StatusGetIdb.WrongParameterValue:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusGetIdb));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }


        /// <summary>
        /// Queries the activation byte. Mifare support is bit 0 of data[5] when the reply is long
        /// enough; a shorter reply gives false.
        /// </summary>
        public bool GetIdbActivationByte(out bool mifareSupport)
        {
            //envoie de la commande
            byte[] command = new byte[2];
            command[0] = (byte) Command.GetIdb;
            command[1] = (byte) Tag.ActivationByte;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command);
            //test de l'integrité de la réponse
            if (data.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.GetIdb)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.GetIdb));
            }

            //remplissage des parametres de sortie
            mifareSupport = data.Length > 5 && (data[5] & 0x01) == 0x01;

            StatusGetIdb statusGetIdb = (StatusGetIdb) data[2];
            switch (statusGetIdb)
            {
                case StatusGetIdb.Ok:
                    return true;
                // A reader that rejects this tag as a wrong parameter is reported as a successful
                // query with Mifare support false, rather than as an error.
                case StatusGetIdb.WrongParameterValue:
                    mifareSupport = false;
                    return true;
                case StatusGetIdb.GeneralError:
                case StatusGetIdb.ParameterOutOfRange:
                case StatusGetIdb.WrongCommandLength:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusGetIdb));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Read sends a 5-byte payload. Write adds 0x01, 0x10 and the block data at 7..22, for 23
        /// bytes in total. An unknown cmd throws before anything is sent.
        /// </summary>
        public bool Mifare(MifareCmd cmd, byte blockId, ref byte[] data)
        {
            //envoie de la commande
            byte[] command;

            switch (cmd)
            {
                case MifareCmd.Read:
                    command = new byte[5];
                    break;
                case MifareCmd.Write:
                    command = new byte[23];
                    command[5] = 0x01;
                    command[6] = 0x10;
                    // A Write needs data of at most 16 bytes: a longer array makes CopyTo throw,
                    // and a shorter one is zero-padded by the fresh array.
                    data.CopyTo(command, 7);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringUtility.Format("'{0}' is not a valid mifare command", cmd));
            }

            command[0] = (byte) Command.Mifare;
            command[1] = 0x00;
            command[2] = 0x02;
            command[3] = (byte) cmd;
            command[4] = blockId;

            command = AddSizeAndCrc(command);
            byte[] response = SendCommand(command);

            //test de l'integrité de la réponse
            if (response.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(response)));
            }
            if (response[1] != (byte) Command.Mifare)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", response[1], (byte) Command.Mifare));
            }

            //remplissage des parametres de sortie
            if (response[3] > 0)
            {
                data = new byte[response[3]];
                Array.Copy(response, 4, data, 0, data.Length);
            }

            StatusMifare statusMifare = (StatusMifare) response[2];
            switch (statusMifare)
            {
                case StatusMifare.Ok:
                    return true;
                case StatusMifare.GeneralError:
                case StatusMifare.NoTxpResponse:
                    throw new ReadCardException(StringUtility.Format("Mifare error: TXP not in the field"));
                case StatusMifare.WrongCommandLength:
                case StatusMifare.WrongParameterValue:
                case StatusMifare.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusMifare));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", response[2]));
            }
        }

        /// <summary>
        /// The payload has a fixed size of 35 bytes, with the key copied from offset 4, so up to 31
        /// key bytes fit and the rest stay zero. A longer key makes Array.Copy throw before
        /// sending. keyId is truncated to one byte.
        /// </summary>
        public bool SetUserKey(int keyId, KeyType keyType, byte[] key)
        {
            byte[] command = new byte[35];
            command[0] = (byte) Command.SetUserKey;
            command[1] = (byte) keyId;
            command[2] = (byte) keyType;
            command[3] = 0x00;

            Array.Copy(key, 0, command, 4, key.Length);

            command = AddSizeAndCrc(command);
            byte[] response = SendCommand(command);

            //test de l'integrité de la réponse
            if (response.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(response)));
            }
            if (response[1] != (byte) Command.SetUserKey)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", response[1], (byte) Command.SetUserKey));
            }

            StatusSetUserKey statusSetUserKey = (StatusSetUserKey) response[2];
            switch (statusSetUserKey)
            {
                case StatusSetUserKey.Ok:
                    return true;
                case StatusSetUserKey.GeneralError:
                case StatusSetUserKey.WrongCommandLength:
                case StatusSetUserKey.WrongParameterValue:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusSetUserKey));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", response[2]));
            }
        }

        /// <summary>
        /// The key must be exactly 6 bytes; it occupies bytes 7..12 of the 13-byte payload, after
        /// the opcode, fixed bytes, key type and block number.
        /// </summary>
        public bool AuthenticateTxpMifareClassic(byte blockId, MifareClassicKeyType keyType, byte[] key)
        {
            if (key.Length != 6)
                throw new ArgumentOutOfRangeException("key");

            byte[] command = new byte[13];
            command[0] = (byte) Command.AuthenticateTxp;
            command[1] = 0x01;
            command[2] = 0x02;
            command[3] = (byte) keyType;
            command[4] = blockId;
            command[5] = 0x0C;
            command[6] = 0x06;

            key.CopyTo(command, 7);

            command = AddSizeAndCrc(command);
            byte[] response = SendCommand(command);

            //test de l'integrité de la réponse
            if (response.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(response)));
            }
            if (response[1] != (byte) Command.AuthenticateTxp)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", response[1], (byte) Command.AuthenticateTxp));
            }

            StatusAuthenticateTxp status = (StatusAuthenticateTxp) response[2];
            switch (status)
            {
                case StatusAuthenticateTxp.Ok:
                    return true;
                case StatusAuthenticateTxp.GeneralError:
                case StatusAuthenticateTxp.NoTxpResponse:
                    throw new ReadCardException(StringUtility.Format("AuthenticateTxpMifareClassic error: TXP not in the field"));
                // On an authentication failure the card is selected again (ISO 14443A, index 0,
                // transparent, 106 speed), ignoring that call's result, before false is returned.
                case StatusAuthenticateTxp.AuthenticationError:
                    TxpType type;
                    SelectTxp(RfStd.Iso14443A, 0, SelectTxpMode.Transparent, TxpSpeed.S106, out type);
                    return false;
                case StatusAuthenticateTxp.WrongApplicationState:
                case StatusAuthenticateTxp.WrongCommandLength:
                case StatusAuthenticateTxp.WrongParameterValue:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", status));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", response[2]));
            }
        }


        /// <summary>
        /// Creates a segment and then fills it. A SegmentNumber of 0 is sent as 0xFF. The payload
        /// is 18 + stamp-length bytes, and command[3] counts the bytes after it: for a 3-byte stamp
        /// the payload is 21 bytes and command[3] is 17 (indices 4..20).
        /// </summary>
        public bool AddSegment(TxpDataSegment dataSegment, bool prime, out int numSegment)
        {
            //envoie de la commande
            int wantedNumSegment = dataSegment.SegmentNumber != 0 ? dataSegment.SegmentNumber : 0xFF;
            byte sn = (byte) wantedNumSegment;
            int len = dataSegment.Stamp.Length;
            byte[] command = new byte[18 + len];
            command[0] = (byte) Command.AddSegment;
            command[1] = sn;
            command[2] = 0x01;
            command[3] = (byte) (14 + dataSegment.Stamp.Length);
            command[4] = 0x00;
            command[5] = 0x00;
            command[6] = dataSegment.Type;
            command[7] = 0x00;
            command[8] = (byte) len;

            dataSegment.Stamp.CopyTo(command, 9);
            // When prime is set the crypt byte is sent as 0 instead of dataSegment.Crypt.
            command[9 + len] = (byte) (prime ? 0x00 : dataSegment.Crypt);
            command[10 + len] = 0x00;
            command[11 + len] = 0x00;
            command[12 + len] = dataSegment.WriteCondition;
            command[13 + len] = 0x00;
            command[14 + len] = dataSegment.DataWriteProtection;
            command[15 + len] = dataSegment.ReadDisable;
            // The data length is sent big-endian in the last two payload bytes, so 300 becomes
            // 0x01, 0x2C.
            command[16 + len] = (byte) ((dataSegment.DataLength >> 8) & 0x00FF);
            command[17 + len] = (byte) (dataSegment.DataLength & 0x00FF);

            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command, CommandSegmentTimeout);

            //test de l'integrité de la réponse
            if (data.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.AddSegment)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.AddSegment));
            }

            StatusAddSegment statusAdd = (StatusAddSegment) data[2];
            // The segment number the reader reports is taken before the status is examined, so the
            // out value is set on every non-throwing path.
            numSegment = data[3];
            switch (statusAdd)
            {
                // After creation the segment is located from the reported number by its stamp,
                // which also updates _segmentSelected. Then the data is written at offset 0, or
                // just past the stamp bytes when prime is set. If the search returns false, the
                // write is skipped and false is returned.
                case StatusAddSegment.Ok:
                    int address = 0;
                    if (prime)
                    {
                        address = dataSegment.Stamp.Length;
                    }
                    byte searchedSegment = (byte) numSegment;
                    SegType segmentType = SegType.IgnoreType;
                    byte[] stamp = dataSegment.Stamp;
                    return SearchSegment(ref searchedSegment, ref segmentType, ref stamp, out _,  out _,  out _) &&  Write(address, dataSegment.Data);
                case StatusAddSegment.AuthorizationMissing:
                    throw new SecurityReaderException(StringUtility.Format("AddSegment error: Authentication error"));
                case StatusAddSegment.GeneralError:
                case StatusAddSegment.NoTxpResponse:
                    throw new ReadCardException(StringUtility.Format("AddSegment error: TXP not in the field"));
                // A reader refusal to create the segment is reported as false rather than as an
                // exception.
                case StatusAddSegment.SegmentCannotBeCreated:
                    return false;
                case StatusAddSegment.WrongCommandLength:
                case StatusAddSegment.WrongParameterValue:
                case StatusAddSegment.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusAdd));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Looks the stamp up first. A stamp that is not found counts as already removed and
        /// returns true; otherwise the segment number the reader reported is removed.
        /// </summary>
        public bool RemoveSegment(byte[] stamp)
        {
            byte numSegment = 0x00;
            SegType segmentType = SegType.IgnoreType;
            if (SearchSegment(ref numSegment, ref segmentType, ref stamp, out _, out _, out _) == false)
            {
                return true;
            }
            return RemoveSegment(numSegment);
        }

        /// <summary>
        /// Removes by segment number using the longer segment timeout. Every non-Ok status throws.
        /// </summary>
        public bool RemoveSegment(byte numSegment)
        {
            //envoie de la commande
            byte[] command = new byte[2];
            command[0] = (byte) Command.RemoveSegment;
            command[1] = numSegment;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command, CommandSegmentTimeout);

            //test de l'integrité de la réponse
            if (data.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.RemoveSegment)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.RemoveSegment));
            }

            //remplissage des parametres de sortie
            StatusRemoveSegment statusRemove = (StatusRemoveSegment) data[2];
            switch (statusRemove)
            {
                case StatusRemoveSegment.Ok:
                    return true;
                case StatusRemoveSegment.AuthorizationMissing:
                    throw new SecurityReaderException(StringUtility.Format("RemoveSegment error: Authentication error"));
                case StatusRemoveSegment.GeneralError:
                case StatusRemoveSegment.NoTxpResponse:
                    throw new ReadCardException(StringUtility.Format("RemoveSegment error: TXP not in the field"));
                case StatusRemoveSegment.WrongCommandLength:
                case StatusRemoveSegment.WrongParameterValue:
                case StatusRemoveSegment.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusRemove));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Sends a single timeout byte, which the reader interprets. Every status other than Ok
        /// throws, so the result is always true on return.
        /// </summary>
        public bool SetMasterDataTimeout(byte timeout)
        {
            //envoie de la commande
            byte[] command = new byte[2];
            command[0] = (byte) Command.SetMasterTimeout;
            command[1] = timeout;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command, CommandSegmentTimeout);

            //test de l'integrité de la réponse
            if (data.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.SetMasterTimeout)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.SetMasterTimeout));
            }

            StatusSetMasterTimeout statusSet = (StatusSetMasterTimeout) data[2];
            switch (statusSet)
            {
                case StatusSetMasterTimeout.Ok:
                    return true;
                case StatusSetMasterTimeout.GeneralError:
                case StatusSetMasterTimeout.WrongCommandLength:
                case StatusSetMasterTimeout.WrongParameterValue:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusSet));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// The payload is the opcode followed by two zero bytes. A general error or a missing card
        /// returns false; the other statuses throw.
        /// </summary>
        public bool AddMasterData()
        {
            //envoie de la commande
            byte[] command = new byte[3];
            command[0] = (byte) Command.AddMasterData;
            command[1] = 0x00;
            command[2] = 0x00;

            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command, CommandSegmentTimeout);

            //test de l'integrité de la réponse
            if (data.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }
            if (data[1] != (byte) Command.AddMasterData)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.AddMasterData));
            }

            StatusAddMasterData statusAdd = (StatusAddMasterData) data[2];
            switch (statusAdd)
            {
                case StatusAddMasterData.Ok:
                    return true;
                case StatusAddMasterData.GeneralError:
                case StatusAddMasterData.NoTxpResponse:
                    return false;
                case StatusAddMasterData.WrongCommandLength:
                case StatusAddMasterData.WrongParameterValue:
                case StatusAddMasterData.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusAdd));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        /// <summary>
        /// Requests the info block selected by info for one segment. The reply holds length,
        /// command, status, an unread byte, tag number, tag length, tag bytes and CRC. The tag
        /// number chooses which InfoTag subclass is built.
        /// </summary>
        public bool GetInfo(InfoParameter info, byte segmentNumber, out InfoTag infoTag)
        {
            //envoie de la commande
            byte[] command = new byte[3];
            command[0] = (byte) Command.GetInfo;
            command[1] = (byte) info;
            command[2] = segmentNumber;
            command = AddSizeAndCrc(command);
            byte[] data = SendCommand(command, CommandSegmentTimeout);

            //test de l'integrité de la réponse
            if (data.Length < 4)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", ConvertString.ByteArrayToHex(data)));
            }

            if (data[1] != (byte) Command.GetInfo)
            {
                throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", data[1], (byte) Command.GetInfo));
            }

            //test du résultat
            StatusGetInfo statusGetInfo = (StatusGetInfo) data[2];
            switch (statusGetInfo)
            {
                case StatusGetInfo.Ok:
                    //remplissage des parametres de sortie  
                    byte[] tagData = new byte[data[5]];
                    Array.Copy(data, 6, tagData, 0, data[5]);
                    switch (data[4])
                    {
                        case 1:
                            InfoTag1 info1 = new InfoTag1();
                            info1.SegmentStatus = (SegStat) tagData[0];
                            // Tag 1: a status byte followed by the big-endian segment length.
                            info1.SegmentLength = (ushort) ((tagData[1] << 8) + tagData[2]);
                            infoTag = info1;
                            break;
                        // Tag 2: tagData[2] is the type and tagData[4] is the stamp length n, with
                        // the stamp from index 5. After one more byte come the fields from 6 + n.
                        // For n = 2: function level at 8, protection at 11-12, data length at
                        // 14-15 and segment length at 16-17.
                        case 2:
                            InfoTag2 info2 = new InfoTag2();
                            info2.SegmentType = (SegType) tagData[2];
                            info2.FunctionLevel = tagData[6 + tagData[4]];
                            info2.OrganizationLevelEnable = tagData[7 + tagData[4]] != 0;
                            info2.WriteReadConditional = tagData[8 + tagData[4]];
                            info2.WriteReadProtection = (ushort) ((tagData[9 + tagData[4]] << 8) + tagData[10 + tagData[4]]);
                            info2.ReadDisable = tagData[11 + tagData[4]] != 0;
                            info2.DataLength = (ushort) ((tagData[12 + tagData[4]] << 8) + tagData[13 + tagData[4]]);
                            info2.SegmentLength = (ushort) ((tagData[14 + tagData[4]] << 8) + tagData[15 + tagData[4]]);
                            // For LegicRfStandard the organization level is min(protection, n).
                            // Only that many stamp bytes are kept, and data length and protection
                            // are both reduced by it. Example: n = 4, protection 2, data length
                            // 100 gives level 2, a 2-byte stamp, data length 98 and protection 0.
                            if (_rfStdSelected == RfStd.LegicRfStandard)
                            {
                                info2.OrganizationLevel = (byte) (info2.WriteReadProtection < tagData[4] ? info2.WriteReadProtection : tagData[4]);
                                info2.Stamp = new byte[info2.OrganizationLevel];
                                info2.DataLength = (ushort)(((tagData[12 + tagData[4]]) << 8) + tagData[13 + tagData[4]] - info2.Stamp.Length);
                                info2.WriteReadProtection = (ushort)(info2.WriteReadProtection - info2.OrganizationLevel);
                            }
                            else
                            {
                                // For other standards the full stamp is kept and the data length
                                // is used as read, which overwrites the value set above with the
                                // same number.
                                info2.OrganizationLevel = tagData[4];
                                info2.Stamp = new byte[info2.OrganizationLevel];
                                info2.DataLength = (ushort)(((tagData[12 + tagData[4]]) << 8) + tagData[13 + tagData[4]]);
                            }
                            
                            Array.Copy(tagData, 5, info2.Stamp, 0, info2.Stamp.Length);
                            infoTag = info2;
                            break;
                        case 3:
                            InfoTag3 info3 = new InfoTag3();
                            // Tag 3: card family, file system version, creation year and week
                            // bytes, then the big-endian card data length.
                            info3.TxpFamily = (ushort) ((tagData[0] << 8) + tagData[1]);
                            info3.FileSystemVersion = tagData[2];
                            info3.YearCreationFileSystem = tagData[3];
                            info3.WeekCreationFileSystem = tagData[4];
                            info3.TxpDataLength = (ushort) ((tagData[5] << 8) + tagData[6]);
                            infoTag = info3;
                            break;
                        default:
                            // An unknown tag number throws even though the status was Ok.
                            throw new CommunicationException(StringUtility.Format("No valid tag {0}", data[4]));
                    }
                    return true;
                case StatusGetInfo.GeneralError:
                case StatusGetInfo.NoTxpResponse:
                    // On a general error or a missing card the caller gets a plain InfoTag
                    // together with false.
                    infoTag = new InfoTag();
                    return false;
                case StatusGetInfo.WrongCommandLength:
                case StatusGetInfo.WrongParameterValue:
                case StatusGetInfo.WrongApplicationState:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", statusGetInfo));
                default:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", data[2]));
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// Valid only when frame[0] equals the count of bytes that follow it, so the total length
        /// is frame[0] + 1, and when the CRC16 (seed 0xFFFF) over everything but the last two bytes
        /// matches them. The byte order matches what AddSizeAndCrc writes.
        /// </summary>
        private static bool TestDataIntegrity(byte[] frame)
        {
            if (frame.Length < 2)
            {
                return false;
            }
            if (frame[0] + 1 != frame.Length)
            {
                return false;
            }
            byte[] crc16 = Crc16.ComputeCrc16(frame, 0, frame.Length - 2, 0xFFFF);
            return crc16[0] == frame[frame.Length - 1] && crc16[1] == frame[frame.Length - 2];
        }

        /// <summary>
        /// Frame = length byte + payload + 2 CRC bytes. The length byte counts the payload and the
        /// CRC but not itself: a 2-byte payload gives a 5-byte frame starting with 0x04. The CRC
        /// covers the length byte and the payload.
        /// </summary>
        private static byte[] AddSizeAndCrc(byte[] command)
        {
            //ajout du CRC
            byte[] frame = new byte[command.Length + 3];
            frame[0] = (byte) (command.Length + 2);
            command.CopyTo(frame, 1);
            byte[] crc = Crc16.ComputeCrc16(frame, 0, command.Length + 1, 0xFFFF);
            // crc[1] goes before crc[0]; TestDataIntegrity expects the same order, so the two
            // methods must change together.
            frame[frame.Length - 2] = crc[1];
            frame[frame.Length - 1] = crc[0];
            return frame;
        }

        /// <summary>
        /// Sets the read timeout for this exchange, then appends chunks until the buffer holds more
        /// bytes than data[0], i.e. the length byte plus everything it declares. If data[0] is 5
        /// and 3 bytes have arrived, another read is done until at least 6 are present.
        /// </summary>
        private byte[] ReceiveResponse(int timeout)
        {
            byte[] data = new byte[0];
            _readerAccess.ReadTimeout = timeout;
            do
            {
                byte[] chunk;
                try
                {
                    chunk = _readerAccess.ReadData();
                }
                catch (TimeoutException ex)
                {
                    // A timeout on any chunk, including one in the middle of a reply, ends the
                    // exchange with "No answer".
                    throw new CommunicationException("No answer from the reader", ex);
                }
                catch (Exception ex)
                {
                    throw new CommunicationException("Error when reading data.", ex);
                }
                // An empty read is treated like no answer; without this check the loop could keep
                // reading without ever growing the buffer.
                if (chunk.Length == 0)
                {
                    throw new CommunicationException("No answer from the reader");
                }
                byte[] buffer = new byte[chunk.Length + data.Length];
                data.CopyTo(buffer, 0);
                chunk.CopyTo(buffer, data.Length);
                data = buffer;
            } while (data.Length <= data[0]);

            // Bytes arriving beyond the declared length make the length check in TestDataIntegrity
            // fail, so one chunk must not carry two replies. The message says LRC, but the check
            // is length plus CRC16.
            if (TestDataIntegrity(data) == false)
            {
                throw new CommunicationException(StringUtility.Format("'{0}' has not a valid LRC", ConvertString.ByteArrayToHex(data)));
            }
            return data;
          
        }

        private byte[] SendCommand(byte[] command)
        {
            // Uses the 5-second CommandTimeout.
            return SendCommand(command, CommandTimeout);
        }

        /// <summary>
        /// Requires Init and an open port. A CommunicationException from ReceiveResponse passes
        /// through unchanged; other failures are wrapped using only their message text.
        /// </summary>
        private byte[] SendCommand(byte[] command, int timeout)
        {
            
            if (_readerAccess == null)
            {
                throw new DriverNotInstalledException("_readerAccess not initialized");
            }
            if (_readerAccess.IsOpen == false)
            {
                throw new PortIsClosedException(StringUtility.Format("{0} is close", _readerAccess.Name));
            }
            try
            {
                _readerAccess.WriteData(command);
                return ReceiveResponse(timeout);
            }
            catch (CommunicationException)
            {
                throw;
            }
            catch (IOException ex)
            {
                // After an IOException the port is closed, so later commands throw
                // PortIsClosedException until Open is called again.
                _readerAccess.Close();
                throw new CommunicationException(ex.Message);
            }
            catch (Exception ex)
            {
                throw new CommunicationException(ex.Message);
            }
        }

        #endregion
    }
}
