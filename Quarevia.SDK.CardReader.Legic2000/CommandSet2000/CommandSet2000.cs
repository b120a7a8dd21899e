/*
 * Drives a card reader over an IDeviceAccess link using a byte-framed request and reply protocol.
 * Each public method builds a payload whose first byte is a Command code. AddSizeAndLrc wraps the
 * payload with a length byte and an XOR checksum, SendCommand writes it, and ReceiveResponse
 * gathers chunks until the whole reply frame has arrived and its checksum matches. Replies are
 * read as length, echoed command, status and data, and a reply whose second byte is 0x30 is
 * treated as an error frame. Init must be called and Open must succeed before any command, because
 * SendCommand throws on an unset or closed link. SearchSegment records the selected segment's
 * number and stamp, Idle clears both, and DeleteSegment uses the number while several methods put
 * the stamp in their error messages.
 */
using System;
using System.Linq;
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;
using Quarevia.SDK.Contracts.Access.DeviceAccess;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000
{
    public class CommandSet2000 : ICommandSet2000
    {
        #region private fields

        /// <summary>
        /// Default read timeout for a reply; ReceiveResponse assigns it to the link's ReadTimeout
        /// before reading.
        /// </summary>
        private const Int32 CommandTimeout = 3000;
        /// <summary>
        /// Longer read timeout, used by Read, Write, AddSegment and DeleteSegment.
        /// </summary>
        private const Int32 CommandTimeoutLong = 10000;

        /// <summary>
        /// Link set by Init; every command checks it for null and throws
        /// DriverNotInstalledException if Init was not called.
        /// </summary>
        private IDeviceAccess _readerAccess;

        /// <summary>
        /// Copy of the stamp from the last successful SearchSegment, emptied by Idle. It appears
        /// only in exception messages, so it can be stale without changing behaviour.
        /// </summary>
        private Byte[] _segmentSelected = new Byte[0];

        /// <summary>
        /// Segment number reported by the reader in the last successful SearchSegment;
        /// DeleteSegment sends it, so a search must come first.
        /// </summary>
        private byte _numSegmentSelected;
        
        /// <summary>
        /// Guard set while SetParameterUserKey retries after status 0x06, so a second 0x06 during
        /// the retry returns false instead of recursing again.
        /// </summary>
        private Boolean updateKey;

        #endregion

        #region private enum

        /// <summary>
        /// Command codes sent as the first payload byte; a normal reply echoes the same code in
        /// result[1], and each method checks that echo before reading the status.
        /// </summary>
        private enum Command
        {
            GetStatus = 0x30,
            Idle =  0x14,
            GetTxpInfo = 0x9A,
            SearchTxp = 0xB0,
            SelectTxp = 0xB1,
            SearchSegment = 0xB2,
            Envelope = 0xB4,
            SetParameter = 0xB5,
            GetParameter = 0xB6,
            Read = 0xC0,
            Write = 0xC1,
            AddMasterData = 0xC3,
            AddSegment = 0xC5,
            DeleteSegment = 0xC6,
            Mifare = 0xC8,
            SelectUserKey = 0xCB,
            SearchTxpExt =0xCC,
        }

        #endregion
        /// <summary>
        /// Must run before Open or any command. It only stores the link and sets a write timeout of
        /// 300; it does not open the port.
        /// </summary>
        public void Init(IDeviceAccess readerAccess)
        {
            _readerAccess = readerAccess;
            _readerAccess.WriteTimeout = 300;
        }

        /// <summary>
        /// Opens the link if needed and then always asks the reader for its status, even when the
        /// port was already open. Status 0x00 or 0x01 means ready; 0x03, 0x04 and 0xF2 raise
        /// SecurityReaderException; any other value raises CommunicationException.
        /// </summary>
        public void Open()
        {
            if (_readerAccess == null)
            {
                throw new DriverNotInstalledException("_readerAccess not initialized");
            }

            // An IOException is reported as a port that does not exist; any other failure,
            // including a link that stays closed after Open, becomes CannotOpenPortException.
            if (!_readerAccess.IsOpen)
            {
                try
                {
                    _readerAccess.Open();
                    if (!_readerAccess.IsOpen)
                    {
                        throw new CannotOpenPortException(StringUtility.Format("Cannot open {0}.", _readerAccess.Name));
                    }
                }
                catch (System.IO.IOException ex)
                {
                    throw new CannotOpenPortException(StringUtility.Format("{0} doesn't exist.", _readerAccess.Name), ex);
                }
                catch (Exception ex)
                {
                    throw new CannotOpenPortException(StringUtility.Format("Cannot open {0}.",_readerAccess.Name), ex);
                }
            }

            // GetStatus goes through SendCommand, so it needs the open link checked just above.
            Int32 status = GetStatus();
            switch (status)
            {
                case 0x00:
                case 0x01:
                    return;
                case 0x03:
                case 0x04:
                case 0xF2:
                    throw new SecurityReaderException(StringUtility.Format("Status reader is {0}, {1} or {2} expected", status, 0, 1));
            }

            throw new CommunicationException(StringUtility.Format("Status reader is {0}, {1} or {2} expected", status, 0, 1));
        }

        /// <summary>
        /// Closes only an open link. The selected-segment fields are left untouched; Idle is what
        /// resets them.
        /// </summary>
        public void Close()
        {
            if (_readerAccess == null)
            {
                throw new DriverNotInstalledException("_deviceAccess not initialized");
            }

            if (_readerAccess.IsOpen)
            {
                _readerAccess.Close();
            }
        }

        /// <summary>
        /// Reply layout: result[3] holds the number of transponders, and entries start at index 4,
        /// each as type byte, UID length byte, then the UID. For example, a count of 1 with type T
        /// and UID length 4 reads the type at 4, the length at 5 and the UID at 6..9, leaving
        /// position at 10.
        /// </summary>
        public IObjectList SearchTxp()
        {
            Byte[] command = AddSizeAndLrc(new Byte[] { (Byte)Command.SearchTxp });
            Byte[] result = SendCommand(command);
            // Five bytes cover length, command echo, two header bytes and the checksum. Entry
            // bytes are not bounds-checked beyond this.
            if (result.Length < 5)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                // An error frame whose code is also 0x30 sends Idle(false), which clears the
                // segment selection, and then repeats the search recursively with no retry limit;
                // any other error code throws.
                case 0x30:
                    if (result[2] == 0x30)
                    {
                        Idle(false);
                        return SearchTxp();
                    }
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.SearchTxp));
                case (Byte)Command.SearchTxp:
                    ObjectList txps = new ObjectList();

                    Int32 position = 4;
                    for (Int32 i = 0; i < result[3]; i++)
                    {
                        Int32 size = result[position + 1];
                        txps.Add(new TxpData { Type = (TxpRfidStd)result[position], Uid = new Byte[size] });
                        Array.Copy(result, position + 2, ((TxpData)txps[i]).Uid, 0, size);
                        // Skip the type byte, the length byte and the UID to reach the next entry.
                        position = position + size + 2;
                    }
                    return txps;
            }
        }

        /// <summary>
        /// Extended search with one parameter byte 0x00. The count is at result[4] and entries
        /// start at 5. Each entry is type, UID length, UID, tag structure byte, info length, and
        /// then that many info bytes.
        /// </summary>
        public IObjectList SearchTxpExt()
        {
            Byte[] command = AddSizeAndLrc(new Byte[] {(byte) Command.SearchTxpExt, 0x00});
            Byte[] result = SendCommand(command);
            if (result.Length < 5)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                // Same recovery as SearchTxp: idle without power and search again recursively.
                case 0x30:
                    if (result[2] == 0x30)
                    {
                        Idle(false);
                        return SearchTxpExt();
                    }
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.SearchTxpExt));
                case (Byte)Command.SearchTxpExt:
                    ObjectList txps = new ObjectList();
 
                    Int32 position = 5;
                    for (Int32 i = 0; i < result[4]; i++)
                    {
                        Int32 size = result[position + 1];
                        txps.Add(new TxpExtData { Type = (TxpRfidStd)result[position], Uid = new Byte[size] });
                        Array.Copy(result,position + 2,((TxpExtData)txps[i]).Uid,0,size);
                        position = position + 2 + size;
                        ((TxpExtData)txps[i]).TagId = (TxpStructure)result[position++];
                        // An info length of 0 leaves Sak and Ats at their defaults. Either way
                        // position moves past the info field afterwards, so the next entry is
                        // found whatever its content.
                        int lenInfoField = result[position++]; 
                        switch (lenInfoField)
                        {
                            case 0:
                                break;
                            default:
                                ((TxpExtData)txps[i]).Sak = result[position];
                                UInt32 numberHistoricBytes = result[position + 3];
                                for (int j = 0; j < numberHistoricBytes; j++)
                                    ((TxpExtData)txps[i]).Ats = (((TxpExtData)txps[i]).Ats << 8) + result[position + 4 + j];
                                break;
                        }
                        position += lenInfoField;
                    }
                    return txps;
            }
        }

        /// <summary>
        /// Selects with key and block id 0, which only the MifareClassic mode sends.
        /// </summary>
        public bool SelectTxp(TxpData txpToSelect, SelectTxpMode mode)
        {
            return SelectTxp(txpToSelect, mode, 0, 0);
        }

        /// <summary>
        /// Payload is command, transponder type, UID length, UID, then a mode-dependent tail. Legic
        /// and unknown modes add nothing, Transparent adds the mode byte, and MifareClassic adds
        /// mode, keyId and blockId. Returns true only for status 0x00.
        /// </summary>
        public bool SelectTxp(TxpData txpToSelect, SelectTxpMode mode, Byte keyId, Byte blockId)
        {
            // Both checks come before the length arithmetic, which reads Uid.Length.
            if (txpToSelect == null)
            {
                throw new ArgumentNullException("txpToSelect");
            }
            if (txpToSelect.Uid == null)
            {
                throw new ArgumentNullException("txpToSelect.Uid");
            }

            Byte[] command;
            switch (mode)
            {
                case SelectTxpMode.Legic:
                    command = new Byte[3 + txpToSelect.Uid.Length];
                    break;
                case SelectTxpMode.Transparent:
                    command = new Byte[3 + txpToSelect.Uid.Length + 1];
                    command[3 + txpToSelect.Uid.Length] = (Byte)mode;
                    break;
                case SelectTxpMode.MifareClassic:
                    command = new Byte[3 + txpToSelect.Uid.Length + 3];
                    command[3 + txpToSelect.Uid.Length] = (Byte)mode;
                    command[4 + txpToSelect.Uid.Length] = keyId;
                    command[5 + txpToSelect.Uid.Length] = blockId;
                    break;
                default:
                    command = new Byte[3 + txpToSelect.Uid.Length];
                    break;
            }
            command[0] = (Byte)Command.SelectTxp;
            command[1] = (Byte)txpToSelect.Type;
            command[2] = (Byte)txpToSelect.Uid.Length;
            txpToSelect.Uid.CopyTo(command, 3);
            command = AddSizeAndLrc(command);

            try
            {
                // send command
                Byte[] result = SendCommand(command);

                if (result.Length < 5)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                // An error frame is turned into CommunicationException, so it ends in the catch
                // below and yields false instead of reaching the caller.
                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.SelectTxp));
                    case (Byte)Command.SelectTxp:
                        switch (result[2])
                        {
                            // 0x00 is success, and 0x01, 0x03 and 0x07 are non-fatal refusals
                            // returned as false. Any other status throws ReadCardException.
                            case 0x00:
                                return true;
                            case 0x01:
                            case 0x03:
                            case 0x07:
                                return false;
                            default:
                                throw new ReadCardException(StringUtility.Format("Not valid TXP: {0}", result[2]));
                        }
                }
            }
            catch (CommunicationException)
            {
                // Busy-polls GetStatus until it returns something other than 0x02. GetStatus also
                // consumes a SelectTxp reply that arrives late, so the next command does not read
                // it by mistake. GetStatus may itself throw, and that exception escapes this
                // method.
                do{}
                while (GetStatus() == 0x02);
                // response or no tag
                return false;
            }
        }

        /// <summary>
        /// Sends status request 0x00 and returns the status byte result[2]; Open treats 0x00 and
        /// 0x01 as ready.
        /// </summary>
        public Int32 GetStatus()
        {
            Byte[] command = AddSizeAndLrc(new Byte[] { (Byte)Command.GetStatus, 0x00 });
            Byte[] result = SendCommand(command);
            // Only the first reply is held to the nine-byte minimum; a frame read after skipping a
            // late SelectTxp reply is not length-checked again.
            if (result.Length < 9)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            do
            {
                switch (result[1])
                {
                    case (Byte)Command.GetStatus:
                        // we have the response
                        return result[2];
                    // A SelectTxp reply may arrive here after a timed-out selection. It is dropped
                    // and the next frame is read with the default timeout. This repeats for as
                    // many stray SelectTxp replies as come in, and any other command echo throws.
                    case (Byte)Command.SelectTxp:
                        // we received the select txp response, wait for getsatus response
                        result = ReceiveResponse(CommandTimeout);
                        break;
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.GetStatus));
                }
            }
            while (true);

        }

        /// <summary>
        /// Clears the selected segment before sending, so the selection is gone even if the command
        /// fails. power true sends parameter 0x00 and false sends 0x01.
        /// </summary>
        public void Idle(Boolean power)
        {
            _segmentSelected = new Byte[0];
            _numSegmentSelected = 0;

            Byte parameter = (Byte)(power ? 0x00 : 0x01);
            Byte[] command = AddSizeAndLrc(new Byte[] { (Byte)Command.Idle, parameter });
            Byte[] result = SendCommand(command);
            if (result.Length < 3)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case (Byte)Command.Idle:
                    break;
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.Idle));
            }
        }

        /// <summary>
        /// Searches from segment 1 and turns the read-disabled outcome into
        /// SecurityReaderException. As a result, a true return always means the segment is now
        /// selected.
        /// </summary>
        public Boolean SearchSegment(Byte[] searchStamp)
        {
            Boolean readDisabled;
            Boolean value = SearchSegment(searchStamp, 1, out readDisabled);
            if (readDisabled)
            {
                throw new SecurityReaderException(StringUtility.Format("No right to read segment {0}", searchStamp.ByteArrayToHex()));
            }
            return value;
        }

        /// <summary>
        /// A non-empty stamp builds the payload command, start segment, 0x40, 2+n, n, n, stamp. For
        /// a 3-byte stamp that is B2 start 40 05 03 03 s0 s1 s2. An empty stamp sends B2 start 00
        /// 00, where the last byte keeps its default zero. The n-dependent bytes are cast to Byte,
        /// so only the low 8 bits are kept.
        /// </summary>
        public Boolean SearchSegment(Byte[] searchStamp, Byte startSegment, out Boolean readDisabled)
        {
            Byte[] command;
            if (searchStamp.Length != 0)
            {
                command = new Byte[6 + searchStamp.Length];
                command[0] = (Byte)Command.SearchSegment;
                command[1] = startSegment;
                command[2] = 0x40;
                command[3] = (Byte)(2 + searchStamp.Length);
                command[4] = (Byte)(searchStamp.Length);
                command[5] = (Byte)(searchStamp.Length);
                searchStamp.CopyTo(command, 6);
            }
            else
            {
                command = new Byte[4];
                command[0] = (Byte)Command.SearchSegment;
                command[1] = startSegment;
                command[2] = 0x00;
            }

            command = AddSizeAndLrc(command);

            Byte[] result = SendCommand(command);

            if (result.Length < 5)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.SearchSegment));
                case (Byte)Command.SearchSegment:
                    switch (result[2])
                    {
                        // Status 0x00 stores the reader's segment number and a clone of the stamp,
                        // so later changes to the caller's array do not alter _segmentSelected.
                        case 0x00:
                            _numSegmentSelected = result[3];
                            _segmentSelected = (Byte[])searchStamp.Clone();
                            readDisabled = false;
                            return true;
                        // 0x70 means no match. The previous selection is kept.
                        case 0x70:
                            readDisabled = false;
                            return false;
                        // 0x01 reports a match that cannot be read. It returns true but updates
                        // neither selection field, so a following DeleteSegment would act on the
                        // older segment number.
                        case 0x01:
                            readDisabled = true;
                            return true;
                        default:
                            throw new ReadCardException(StringUtility.Format("Search segment error: {0}", result[2]));
                    }
            }
        }

        /// <summary>
        /// Requests are capped at 200 bytes, so callers must loop for larger reads. Bytes 1 to 4
        /// stay zero, with byte 4 marking no encryption. The address is sent big-endian in two
        /// bytes, so only its low 16 bits count: 0x0123 becomes 0x01 0x23.
        /// </summary>
        public Boolean Read(Int32 address, Int32 length, out Byte[] data)
        {
            if (length > 200)
            {
                length = 200;
            }

            Byte[] command = new Byte[8];
            command[0] = (Byte)Command.Read;
            command[1] = 0x00;
            command[2] = 0x00;
            command[3] = 0x00;
            command[4] = 0x00; // not encrypted
            command[5] = (Byte)((address >> 8) & 0xFF);
            command[6] = (Byte)(address & 0xFF);
            command[7] = (Byte)length;
            command = AddSizeAndLrc(command);
            Byte[] result = SendCommand(command, CommandTimeoutLong);

            if (result.Length < 4)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.Read));
                case (Byte)Command.Read:
                    switch (result[2])
                    {
                        // On success result[3] gives the number of data bytes, which are copied
                        // from index 4.
                        case 0x00:
                            data = new Byte[result[3]];
                            Array.Copy(result, 4, data, 0, result[3]);
                            return true;
                        // 0x02 returns false with data null, so callers must check the result
                        // before using data.
                        case 0x02:
                            data = null;
                            return false;
                        case 0x60:
                            throw new SecurityReaderException(StringUtility.Format("No right to read segment {0}", _segmentSelected.ByteArrayToHex()));
                        default:
                            throw new ReadCardException(StringUtility.Format("Read segment {0} error: {1}", _segmentSelected.ByteArrayToHex(), result[2]));
                    }
            }
        }

        /// <summary>
        /// Returns true only when every chunk is written. The payload is command, three zero bytes,
        /// big-endian address, length, then data.
        /// </summary>
        public Boolean Write(Int32 address, Byte[] data)
        {
            // The split works because 7 header bytes plus 0xF7 data bytes plus the frame length
            // byte reach 0xFF. A 500-byte write becomes 247 bytes at address, then 247 at
            // address+247 and 6 at address+494. The && skips the remaining chunks after a false.
            if (data.Length > 0xF7)
            {
                // the length byte of a frame counts at most 0xF7 data bytes
                return Write(address, data.Take(0xF7).ToArray()) && Write(address + 0xF7, data.Skip(0xF7).ToArray());
            }
            Byte[] command = new Byte[7 + data.Length];
            command[0] = (Byte)Command.Write;
            command[1] = 0x00;
            command[2] = 0x00;
            command[3] = 0x00;
            command[4] = (Byte)((address >> 8) & 0xFF);
            command[5] = (Byte)(address & 0xFF);
            command[6] = (Byte)data.Length;
            data.CopyTo(command, 7);
            command = AddSizeAndLrc(command);
            Byte[] result = SendCommand(command, CommandTimeoutLong);

            if (result.Length < 4)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.Write));
                case (Byte)Command.Write:
                    switch (result[2])
                    {
                        // 0x00 is success and 0x01 a plain failure. 0x60 is a rights error, and
                        // anything else throws WriteCardException naming the selected stamp.
                        case 0x00:
                            return true;
                        case 0x01:
                            return false;
                        case 0x60:
                            throw new SecurityReaderException(StringUtility.Format("No right to write segment {0}", _segmentSelected.ByteArrayToHex()));
                        default:
                            throw new WriteCardException(StringUtility.Format("Write segment {0} error: {1}", _segmentSelected.ByteArrayToHex(), result[2]));
                    }
            }
        }

        /// <summary>
        /// Passes dataToSend through to the card as command, length, data. The length byte and the
        /// frame length (n+3) are cast to Byte, which keeps only the low 8 bits, so n must stay at
        /// or below 252 to be framed correctly.
        /// </summary>
        public Boolean Envelope(Byte[] dataToSend, out Byte[] dataReceived)
        {
            Byte[] command = new Byte[2 + dataToSend.Length];
            command[0] = (Byte)Command.Envelope;
            command[1] = (Byte)dataToSend.Length;
            dataToSend.CopyTo(command, 2);
            command = AddSizeAndLrc(command);

            Byte[] result = SendCommand(command);

            if (result.Length < 4)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.Envelope));
                case (Byte)Command.Envelope:
                    switch (result[2])
                    {
                        // On success the reply's length byte result[3] tells how many bytes to
                        // copy from index 4.
                        case 0x00:
                            dataReceived = new Byte[result[3]];
                            Array.Copy(result, 4, dataReceived, 0, result[3]);
                            return true;
                        // For 0x01 and 0x02, dataReceived is an empty array rather than null.
                        case 0x01:
                        case 0x02:
                            dataReceived = new byte[0];
                            return false;
                        default:
                            throw new ReadCardException(StringUtility.Format("Communication error: {0}", result[2]));
                    }
            }
        }

        /// <summary>
        /// Sends a GetParameter request with the fixed bytes 00 01 02. On status 0x00 it returns
        /// the four bytes at result[12..15]; the minimum length checked is 4, so a shorter success
        /// reply raises IndexOutOfRangeException.
        /// </summary>
        public Byte[] GetSoftwareVersion()
        {
            Byte[] command = new Byte[4];
            command[0] = (Byte)Command.GetParameter;
            command[1] = 0x00;
            command[2] = 0x01;
            command[3] = 0x02;

            command = AddSizeAndLrc(command);

            Byte[] result = SendCommand(command);

            if (result.Length < 4)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.GetParameter));
                case (Byte)Command.GetParameter:
                    switch (result[2])
                    {
                        case 0x00:
                            Byte[] version = new Byte[4];
                            for (int i = 0; i < 4; i++)
                            {
                                version[i] = result[12 + i];
                            }
                            return version;
                        default:
                            throw new ReadCardException(StringUtility.Format("Communication error: {0}", result[2]));
                    }
            }
        }

        /// <summary>
        /// Asks for transponder info with sub-function 0x01. result[4] holds the RFID standard,
        /// result[7] the UID length, and the UID starts at result[8].
        /// </summary>
        public Boolean GetUid(Boolean checksum, out Byte[] uid, out TxpRfidStd rfidStd)
        {
            Byte[] command = new Byte[2];
            command[0] = (Byte)Command.GetTxpInfo;
            command[1] = 0x01;

            command = AddSizeAndLrc(command);

            Byte[] result = SendCommand(command);

            if (result.Length < 18)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.GetTxpInfo));
                case (Byte)Command.GetTxpInfo:
                    switch (result[2])
                    {
                        case 0x00:
                            int shift = 0;
                            // When checksum is requested and the standard byte is 0x10, one extra
                            // byte after the UID is included. For example, result[7] = 4 copies
                            // result[8..12], five bytes.
                            if (checksum && result[4] == 0x10) shift = 1;
                            uid = new byte[result[7] + shift];
                            Array.Copy(result, 8, uid, 0, result[7] + shift);
                            rfidStd = (TxpRfidStd)result[4];
                            return true;
                        // Failure statuses return an empty UID with LegicPrime as a placeholder
                        // standard, so rfidStd has no meaning when the result is false.
                        case 0x01:
                        case 0x60:
                        case 0x68:
                            uid = new byte[0];
                            rfidStd = TxpRfidStd.LegicPrime;
                            return false;
                        default:
                            throw new ReadCardException(StringUtility.Format("Communication error: {0}", result[2]));
                    }
            }
        }

        /// <summary>
        /// Read sends command, cmd, block. Write appends 16 data bytes, so data must be no longer
        /// than 16: a longer array makes CopyTo throw, and a shorter one is zero-padded. Unlike the
        /// other replies, the 16 read bytes start directly at result[3].
        /// </summary>
        public Boolean Mifare(MifareCmd cmd, Byte blockId, ref Byte[] data)
        {
            Byte[] command;
            switch (cmd)
            {
                case MifareCmd.Read:
                    command = new Byte[3];
                    break;
                case MifareCmd.Write:
                    command = new Byte[3 + 16];
                    data.CopyTo(command, 3);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringUtility.Format("'{0}' is not a valid mifare command", cmd));
            }
            command[0] = (Byte)Command.Mifare;
            command[1] = (Byte)cmd;
            command[2] = blockId;
            command = AddSizeAndLrc(command);
            try
            {
                Byte[] result = SendCommand(command);

                if (result.Length < 4)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.Mifare));
                    case (Byte)Command.Mifare:
                        switch (result[2])
                        {
                            case 0x00:
                                if (cmd == MifareCmd.Read)
                                {
                                    data = new byte[16];
                                    Array.Copy(result, 3, data, 0, 16);
                                }
                                return true;
                            // Authentification error
                            case 0x02:
                                return false;
                            // Exclusive not available
                            case 0x01:
                            case 0x60:
                                throw new SecurityReaderException(StringUtility.Format("No right to read block {0}", blockId));
                            default:
                                throw new ReadCardException(StringUtility.Format("Not valid TXP: {0}", result[2]));
                        }
                }
            }
            catch (CommunicationException)
            {
                do { } while (GetStatus() == 0x02);
                // Response or no tag
                return false;
            }
        }

        /// <summary>
        /// Builds a fixed 39-byte payload. The key is copied from index 7, so it may be at most 32
        /// bytes, with shorter keys zero-padded and longer ones making Array.Copy throw. permanent
        /// true sends 0x00 at byte 3 and false sends 0x01.
        /// </summary>
        public Boolean SetParameterUserKey(Int32 keyId, Boolean permanent, TxpKeyType keyType, Byte[] key)
        {
            Byte[] command = new Byte[39];
            command[0] = (Byte)Command.SetParameter;
            command[1] = 0x41;
            command[2] = (Byte)keyId;
            command[3] = permanent ? (Byte)0x00 : (Byte)0x01;
            command[4] = 0x01;
            command[5] = 0x21;
            command[6] = (Byte)keyType;
            Array.Copy(key, 0, command, 7, key.Length);
            command = AddSizeAndLrc(command);
            try
            {
                Byte[] result = SendCommand(command);

                if (result.Length < 4)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.SetParameter));
                    case (Byte)Command.SetParameter:
                        switch (result[2])
                        {
                            // 0x00 and 0x01 both count as success; 0x02 to 0x05 are refusals
                            // returned as false.
                            case 0x00:
                            case 0x01:
                                return true;
                            case 0x02:
                            case 0x03:
                            case 0x04:
                            case 0x05:
                                return false;
                            // On 0x06 the key slot is first cleared with TxpKeyType.None in
                            // non-permanent mode and then set again with the caller's arguments.
                            // The updateKey flag makes a second 0x06 during that retry return
                            // false. The finally clears the flag even if a nested call throws.
                            case 0x06:
                                if (updateKey)
                                    return false;
                                updateKey = true;
                                try
                                {
                                    return SetParameterUserKey(keyId, false, TxpKeyType.None, key) && // clear key
                                           SetParameterUserKey(keyId, permanent, keyType, key);       // Update Key
                                }
                                finally
                                {
                                    updateKey = false;
                                }
                            default:
                                throw new ConfigurationException(StringUtility.Format("Not valid key parameter: {0}", result[2]));
                        }

                }
            }
            catch (CommunicationException)
            {
                do { } while (GetStatus() == 0x02);
                // Response or no tag
                return false;
            }
        }

        /// <summary>
        /// The payload is command, keyId and a third byte left at zero; only the low 8 bits of
        /// keyId are sent.
        /// </summary>
        public Boolean SelectUserKey(Int32 keyId)
        {
            Byte[] command = new Byte[3];
            command[0] = (Byte)Command.SelectUserKey;
            command[1] = (Byte)keyId;
            command = AddSizeAndLrc(command);
            try
            {
                Byte[] result = SendCommand(command);

                if (result.Length < 3)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.SelectUserKey));
                    case (Byte)Command.SelectUserKey:
                        switch (result[2])
                        {
                            // Only 0x00 selects the key; 0x01 and 0x23 return false, and any other
                            // status raises ConfigurationException.
                            case 0x00:
                                return true;
                            case 0x01:
                            case 0x23:
                                return false;
                            default:
                                throw new ConfigurationException(StringUtility.Format("Not valid key selection: {0}", result[2]));
                        }
                }
            }
            catch (CommunicationException)
            {
                do { } while (GetStatus() == 0x02);
                // Response or no tag
                return false;
            }
        }

        /// <summary>
        /// Sends at most 100 (0x64) data bytes with the segment header. The length field counts
        /// every byte from index 4 on: 10 fixed bytes, OrganisationLevel stamp bytes, the block
        /// count byte and the data. For OrganisationLevel 3 and 150 data bytes this gives 100 bytes
        /// sent, length 113, pos 16 and a 117-byte payload. Stamp must be exactly OrganisationLevel
        /// bytes long for the block count at pos to line up.
        /// </summary>
        public Boolean AddSegment(TxpDataSegment dataSegment, out Int32 numSegment)
        {
            Byte newBlockRemaining = (Byte)(dataSegment.Data.Length > 0x64 ? 0x64 : dataSegment.Data.Length);

            Byte lenAddSegment = (Byte)(0x0A + dataSegment.OrganisationLevel + newBlockRemaining);

            Int32 pos = 0x0D + dataSegment.OrganisationLevel;
            // The frame length byte is this payload length plus one, so 14 + OrganisationLevel +
            // 100 must stay below 255, that is OrganisationLevel at most 140.
            Byte[] command = new Byte[4 + lenAddSegment];
            command[0] = (Byte)Command.AddSegment;
            command[1] = dataSegment.SegmentNumber;
            command[2] = dataSegment.Type;
            command[3] = lenAddSegment;
            command[4] = 0x00;
            command[5] = dataSegment.Crypt;
            command[6] = 0x00;
            command[7] = dataSegment.DataWriteProtection;
            command[8] = dataSegment.ReadDisable;
            command[9] = dataSegment.WriteCondition;
            command[10] = (Byte)((dataSegment.DataLength >> 0x08) & 0xFF);
            command[11] = (Byte)(dataSegment.DataLength & 0xFF);
            command[12] = dataSegment.OrganisationLevel;
            dataSegment.Stamp.CopyTo(command, 13);
            command[pos] = newBlockRemaining;
            for (Int32 i = 0; i < newBlockRemaining; i++)
            {
                command[pos + 1 + i] = dataSegment.Data[i];
            }

            command = AddSizeAndLrc(command);
            try
            {
                Byte[] result = SendCommand(command, CommandTimeoutLong);

                if (result.Length < 4)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.AddSegment));
                    case (Byte)Command.AddSegment:
                        switch (result[2])
                        {
                            // numSegment is set before any follow-up write, so it holds the new
                            // segment number even if that write returns false.
                            case 0x00:
                                numSegment = result[3];
                                if (dataSegment.Data.Length <= 0x64)
                                {
                                    return true;
                                }
                                // Data beyond the first 100 bytes is written at address 0x64,
                                // right after the bytes already sent. With 150 bytes, the last 50
                                // go there. A CommunicationException from this Write is caught
                                // below, and numSegment is then reset to 0.
                                Byte[] dataAfterAddSegment = new Byte[dataSegment.Data.Length - 0x64];
                                for (Int32 i = 0; i < dataAfterAddSegment.Length; i++)
                                {
                                    dataAfterAddSegment[i] = dataSegment.Data[i + 0x64];
                                }
                                return Write(0x64, dataAfterAddSegment);
                            // cannot write
                            case 0x71:
                                numSegment = 0x00;
                                return false;
                            case 0x01:
                            case 0x02:
                                throw new ConfigurationException(StringUtility.Format("Not valid parameter: {0}", result[2]));
                            case 0x03:
                            case 0x61:
                                throw new SecurityReaderException(StringUtility.Format("No right to write segment {0}", dataSegment.Stamp.ByteArrayHexToString()));
                            default:
                                throw new WriteCardException(StringUtility.Format("Add segment {0} error: {1}", dataSegment.Stamp.ByteArrayHexToString(), result[2]));
                        }
                }
            }
            catch (CommunicationException)
            {
                do { } while (GetStatus() == 0x02);
                // Response or no tag
                numSegment = 0x00;
                return false;
            }
        }

        /// <summary>
        /// Deleting a segment that is not found counts as success. The search is outside the try,
        /// so its exceptions, including SecurityReaderException for an unreadable segment, reach
        /// the caller unchanged.
        /// </summary>
        public Boolean DeleteSegment(Byte[] stamp)
        {
            if (!SearchSegment(stamp))
            {
                return true;
            }

            Byte[] command = new Byte[2];
            command[0] = (Byte)Command.DeleteSegment;
            // Uses the segment number that the SearchSegment call above has just stored.
            command[1] = _numSegmentSelected;
            command = AddSizeAndLrc(command);

            try
            {
                Byte[] result = SendCommand(command, CommandTimeoutLong);

                if (result.Length < 4)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.DeleteSegment));
                    case (Byte)Command.DeleteSegment:
                        switch (result[2])
                        {
                            // 0x70 is also treated as success, matching the not-found case handled
                            // above.
                            case 0x00:
                            case 0x70:
                                return true;
                            case 0x61:
                                throw new SecurityReaderException(StringUtility.Format("No right to delete segment {0}", _segmentSelected.ByteArrayHexToString()));
                            default:
                                throw new WriteCardException(StringUtility.Format("Delete segment {0} error: {1}", _segmentSelected.ByteArrayHexToString(), result[2]));
                        }
                }
            }
            catch (CommunicationException)
            {
                do { } while (GetStatus() == 0x02);
                // Response or no tag
                return false;
            }
        }

        /// <summary>
        /// Asks for transponder info with sub-function 0x04. rawData holds the result[3] bytes that
        /// follow the header. Length is big-endian at rawData[0..1], rawData[2] == 0 means free,
        /// and rawData[4] is the segment type.
        /// </summary>
        public Boolean GetSegmentInfoExtended(out SegInfoExt segInfoExt)
        {
            Byte[] command = new Byte[2];
            command[0] = (Byte)Command.GetTxpInfo;
            command[1] = 0x04;

            command = AddSizeAndLrc(command);

            Byte[] result = SendCommand(command);

            if (result.Length < 14)
            {
                // we don't have the minimum size
                throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
            }

            switch (result[1])
            {
                case 0x30:
                    throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                default:
                    throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.GetTxpInfo));
                case (Byte)Command.GetTxpInfo:
                    switch (result[2])
                    {
                        case 0x00:
                            Byte[] rawData = new Byte[result[3]];
                            Array.Copy(result, 4, rawData, 0, result[3]);
                            segInfoExt = new SegInfoExt
                                {
                                    SegmentLength = (UInt16)((rawData[0] << 8) + rawData[1]),
                                    Free = (rawData[2] == 0x00),
                                    SegmentType = (SegmentType)rawData[4]
                                };

                            // Fields up to index 20 are decoded only when at least 21 raw bytes
                            // are present. The stamp length is rawData[20] and the stamp starts at
                            // 0x15, so an Ol of 3 needs at least 24 raw bytes or Array.Copy
                            // throws.
                            segInfoExt.CanRead = rawData.Length > 20;
                            if (segInfoExt.CanRead)
                            {
                                segInfoExt.Ole = (rawData[12] != 0x00);
                                segInfoExt.Fl = rawData[13];
                                segInfoExt.DataLength = (UInt16)((rawData[14] << 8) + rawData[15]);
                                segInfoExt.Wrp = (UInt16)((rawData[16] << 8) + rawData[17]);
                                segInfoExt.Wrc = rawData[18];
                                segInfoExt.Rd = (rawData[19] != 0);
                                segInfoExt.Ol = rawData[20];
                                segInfoExt.Stamp = new Byte[segInfoExt.Ol];
                                Array.Copy(rawData, 0x15, segInfoExt.Stamp, 0, segInfoExt.Ol);
                            }
                            else if (!segInfoExt.Free)
                            {
                                segInfoExt.SegmentType = SegmentType.Unknow;
                            }

                            return true;
                        // On these statuses segInfoExt is null, so callers must test the return
                        // value before using it.
                        case 0x01:
                        case 0x60:
                        case 0x68:
                            segInfoExt = null;
                            return false;
                        default:
                            throw new ReadCardException(StringUtility.Format("Communication error: {0}", result[2]));
                    }
            }
        }

        /// <summary>
        /// Sends the single-byte command and waits with the default timeout. Statuses 0x00 and 0x02
        /// both report success with the record id from result[3].
        /// </summary>
        public bool AddMasterData(out Byte recordId)
        {
            Byte[] command = new Byte[1];
            command[0] = (Byte)Command.AddMasterData;
            command = AddSizeAndLrc(command);

            try
            {
                Byte[] result = SendCommand(command, CommandTimeout);

                if (result.Length < 4)
                {
                    // we don't have the minimum size
                    throw new CommunicationException(StringUtility.Format("'{0}' is not complete", result.ByteArrayToHex()));
                }

                switch (result[1])
                {
                    case 0x30:
                        throw new CommunicationException(StringUtility.Format("Error N°{0}", result[2]));
                    default:
                        throw new CommunicationException(StringUtility.Format("Command {0}, {1} expected ", result[1], (Byte)Command.AddMasterData));
                    case (Byte)Command.AddMasterData:
                        switch (result[2])
                        {
                            case 0x00:
                            case 0x02:
                                recordId = result[3];
                                return true;
                            // 0x01 and 0x03 to 0x05 return false with recordId 0. 0x61 raises a
                            // rights error and any other status raises ReadCardException.
                            case 0x01:
                            case 0x03:
                            case 0x04:
                            case 0x05:
                                recordId = 0;
                                return false;
                            case 0x61:
                                throw new SecurityReaderException(StringUtility.Format("No right to add master data {0}", _segmentSelected.ByteArrayHexToString()));
                            default:
                                throw new ReadCardException(StringUtility.Format("Add master {0} error: {1}", _segmentSelected.ByteArrayHexToString(), result[2]));
                        }
                }
            }
            catch (CommunicationException)
            {
                do { } while (GetStatus() == 0x02);
                // Response or no tag
                recordId = 0;
                return false;
            }
        }

        #region private method

        /// <summary>
        /// A reply is valid when its first byte equals its length minus one and its last byte
        /// equals the XOR of all earlier bytes. For example, 03 30 00 33 passes because 03^30^00 =
        /// 33.
        /// </summary>
        private static Boolean TestDataIntegrity(Byte[] frame)
        {
            if (frame.Length < 2)
            {
                return false;
            }
            if ((frame[0] + 1) != frame.Length)
            {
                return false;
            }
            // test LRC
            Int32 replyLrc = 0;
            for (Int32 i = 0; i < frame.Length - 1; i++)
            {
                replyLrc ^= frame[i];
            }
            return replyLrc == frame[frame.Length - 1];
        }

        /// <summary>
        /// Produces length, payload, checksum, where length is the payload size plus one and the
        /// checksum is the XOR of all bytes before it. The last slot is still zero while the loop
        /// runs, so it does not change the result. Payload {0x30, 0x00} becomes 03 30 00 33.
        /// </summary>
        private static Byte[] AddSizeAndLrc(Byte[] command)
        {
            Byte[] cmd = new Byte[command.Length + 2];
            cmd[0] = (Byte)(command.Length + 1);
            command.CopyTo(cmd, 1);
            Int32 lrc = 0;
            for (Int32 i = 0; i < cmd.Length; i++)
            {
                lrc ^= cmd[i];
            }
            cmd[cmd.Length - 1] = (Byte)lrc;
            return cmd;
        }

        /// <summary>
        /// Appends chunks until the buffer holds buffer[0]+1 bytes, the full frame announced by the
        /// first byte. For example, a first chunk 05 30 keeps the loop reading until six bytes are
        /// present. Bytes beyond the frame make the length test in TestDataIntegrity fail, which
        /// raises CommunicationException.
        /// </summary>
        private Byte[] ReceiveResponse(Int32 timeout)
        {
            Byte[] buffer = new Byte[0];

            // Set on every call because commands use different timeouts and the value persists on
            // the link.
            _readerAccess.ReadTimeout = timeout;
            do
            {
                Byte[] tmpBuffer;
                try
                {
                    tmpBuffer = _readerAccess.ReadData();
                }
                catch (TimeoutException ex)
                {
                    throw new CommunicationException("No answer from the reader", ex);
                }
                catch (Exception ex)
                {
                    throw new CommunicationException("Error when reading data.", ex);
                }

                // An empty read is treated like a timeout. It also guarantees that buffer[0]
                // exists when the loop condition is checked.
                if (tmpBuffer.Length == 0)
                {
                    throw new CommunicationException("No answer from the reader");
                }

                Byte[] tmpBuffer2 = new Byte[tmpBuffer.Length + buffer.Length];
                buffer.CopyTo(tmpBuffer2, 0);
                tmpBuffer.CopyTo(tmpBuffer2, buffer.Length);
                buffer = tmpBuffer2;
            }
            while (buffer.Length <= buffer[0]);

            if (!TestDataIntegrity(buffer))
            {
                throw new CommunicationException(StringUtility.Format("'{0}' has not a valid LRC", buffer.ByteArrayToHex()));
            }

            return buffer;
        }

        private Byte[] SendCommand(Byte[] command)
        {
            return SendCommand(command, CommandTimeout);
        }

        /// <summary>
        /// Writes the frame and reads one reply. Any failure other than CommunicationException is
        /// rewrapped as CommunicationException carrying only the original message, so the callers'
        /// catch blocks and retry polling see every write or read error the same way.
        /// </summary>
        private Byte[] SendCommand(Byte[] command, Int32 timeout)
        {
            if (_readerAccess == null)
            {
                throw new DriverNotInstalledException("_deviceAccess not initialized");
            }

            // A closed link raises PortIsClosedException here, outside the try block, so it is not
            // turned into CommunicationException and skips the callers' recovery.
            if (!_readerAccess.IsOpen)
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
            catch (Exception ex)
            {
                throw new CommunicationException(ex.Message);
            }
        }

        #endregion

    }
}
