// Stand-in for a LEGIC SM-4x00 reader (Legic 4000 family) on a serial port: frames LEN CMD DATA CRC16 (CRC-16
// preset FFFF, reflected polynomial 8408, over LEN..DATA, high byte first), replies LEN CMD STATUS DATA CRC16.
// It keeps the application state, the transponders in its field (LEGIC prime/advant, MIFARE Classic, DESFire)
// and the selected one, runs LEGIC segment commands on LegicCard, MIFARE Classic commands on MifareClassicCard and
// passes envelopes to DesfireCard. Segment numbers on the wire count from 0. Adding or removing a segment needs
// master data (AddMasterData with a master token's segment selected) whose stamp starts the segment's stamp.
using System;
using System.Collections.Generic;
using System.Linq;
using Quarevia.Stubs.Devices.Cards;

namespace Quarevia.Stubs.Devices.Legic4000
{
    public class Legic4000Reader : SimulatedSerialDevice
    {
        private const byte Ok = 0x00, GeneralError = 0x01, WrongLength = 0x02, WrongParameter = 0x03, WrongState = 0x04, NoTxp = 0x05, AuthorizationMissing = 0x06;
        private const byte StateIdle = 1, StateRfOn = 2, StateLegicFs = 5, StateSegmentSelected = 6, StateTransparent = 7;
        private static readonly byte[] DesfireAts = { 0x75, 0x77, 0x81, 0x02 };

        private readonly List<object> _field = new List<object>();
        private readonly List<byte[]> _masterStamps = new List<byte[]>();
        private byte[] _buffer = new byte[0];
        private DateTime _lastReceived;
        private byte _state = StateIdle;
        private List<object> _found = new List<object>();
        private byte _foundRf;
        private object _selected;
        private LegicSegment _segment;
        private int _stampKnown;
        private int _masterTimeout = 60;
        private DateTime _masterUntil;

        /// <summary>Reader type in the IDB (0 SM-4200, 1 SM-4500).</summary>
        public byte ReaderType { get; set; } = 0x01;

        /// <summary>Firmware version in the IDB (4 bytes).</summary>
        public byte[] Firmware { get; set; } = { 0x04, 0x01, 0x00, 0x02 };

        /// <summary>Activation byte bit 0: MIFARE Classic commands available (4x00M).</summary>
        public bool MifareClassicSupported { get; set; } = true;

        /// <summary>Puts a card (LegicCard, MifareClassicCard, DesfireCard) into the field.</summary>
        public void Place(object card)
        {
            lock (_field)
            {
                _field.Add(card);
            }
        }

        /// <summary>Takes a card out of the field.</summary>
        public void Remove(object card)
        {
            lock (_field)
            {
                _field.Remove(card);
                (card as MifareClassicCard)?.Halt();
            }
        }

        protected override void Receive(byte[] data)
        {
            lock (_field)
            {
                // a pause on the line ends a frame that never completed
                if ((DateTime.UtcNow - _lastReceived).TotalMilliseconds > 100)
                {
                    _buffer = new byte[0];
                }
                _lastReceived = DateTime.UtcNow;
                _buffer = _buffer.Concat(data).ToArray();
                while (_buffer.Length > 0 && _buffer.Length > _buffer[0])
                {
                    var frame = _buffer.Take(_buffer[0] + 1).ToArray();
                    _buffer = _buffer.Skip(frame.Length).ToArray();
                    var crc = Crc(frame, frame.Length - 2);
                    if (frame.Length < 4 || frame[frame.Length - 2] != (byte)(crc >> 8) || frame[frame.Length - 1] != (byte)crc)
                    {
                        continue; // a corrupted frame gets no answer
                    }
                    Send(Frame(frame[1], Execute(frame[1], frame.Skip(2).Take(frame.Length - 4).ToArray())));
                }
            }
        }

        /// <summary>CRC-16 (preset FFFF, reflected polynomial 8408, no final XOR) over the first bytes.</summary>
        private static ushort Crc(byte[] data, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1;
                }
            }
            return (ushort)crc;
        }

        private static byte[] Frame(byte command, byte[] statusAndData)
        {
            var frame = new byte[statusAndData.Length + 4];
            frame[0] = (byte)(frame.Length - 1);
            frame[1] = command;
            statusAndData.CopyTo(frame, 2);
            var crc = Crc(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)(crc >> 8);
            frame[frame.Length - 1] = (byte)crc;
            return frame;
        }

        private byte[] Execute(byte command, byte[] p)
        {
            switch (command)
            {
                case 0x00: return ApplState(p);
                case 0x17: return SearchTxp(p);
                case 0x02: return SelectTxp(p);
                case 0x03: return SearchSegment(p);
                case 0x05: return ReadSegment(p);
                case 0x04: return WriteSegment(p);
                case 0x08: return Envelope(p);
                case 0x0A: return GetIdb(p);
                case 0x14: return GetInfo(p);
                case 0x15: return AddSegment(p);
                case 0x16: return RemoveSegment(p);
                case 0x0E:
                    if (p.Length != 1) return new[] { WrongLength, (byte)0 };
                    _masterTimeout = p[0];
                    return new[] { Ok, p[0] };
                case 0x0F: return AddMasterData(p);
                case 0x20: return AuthenticateMifare(p);
                case 0x23: return Mifare(p);
                default: return new[] { WrongParameter, (byte)0 };
            }
        }

        private byte[] ApplState(byte[] p)
        {
            if (p.Length != 1) return new[] { WrongLength, _state };
            switch (p[0])
            {
                case 0x00: break;
                case 0x01:
                case 0x02:
                case 0x03:
                    Deselect();
                    _state = StateIdle;
                    break;
                case 0x04: _state = StateRfOn; break;
                case 0x05:
                case 0x06:
                case 0x07:
                case 0x08: break;
                default: return new[] { WrongParameter, _state };
            }
            return new[] { Ok, _state };
        }

        private void Deselect()
        {
            (_selected as MifareClassicCard)?.Halt();
            _selected = null;
            _segment = null;
        }

        private static byte RfOf(object card)
        {
            var legic = card as LegicCard;
            if (legic != null && !legic.Advant) return 0x00;
            if (legic != null && legic.Iso15693) return 0x01;
            return 0x02;
        }

        private byte[] SearchTxp(byte[] p)
        {
            if (p.Length != 1) return new[] { WrongLength };
            if (p[0] > 0x05) return new[] { WrongParameter };
            if (_state != StateIdle && _state != StateRfOn) return new[] { WrongState };
            _state = StateRfOn;
            _foundRf = p[0];
            _found = _field.Where(c => RfOf(c) == p[0]).ToList();
            var reply = new List<byte> { Ok };
            foreach (var card in _found)
            {
                var tlv = new List<byte>();
                AddTlv(tlv, 0x01, Uid(card));
                var classic = card as MifareClassicCard;
                if (classic != null) AddTlv(tlv, 0x02, new[] { classic.Sak }.Concat(classic.Atqa).ToArray());
                if (card is DesfireCard)
                {
                    // Every DESFire card is reported here with the same fixed SAK, ATQA and ATS
                    // (the ATS from DesfireAts), whereas a real reader reports the values that
                    // each card answers with during activation.
                    AddTlv(tlv, 0x02, new byte[] { 0x20, 0x03, 0x44 });
                    AddTlv(tlv, 0x03, DesfireAts);
                }
                var legic = card as LegicCard;
                if (legic != null && !legic.Advant) AddTlv(tlv, 0x05, new[] { legic.Mcc });
                AddTlv(reply, 0x00, tlv.ToArray());
            }
            if (_found.Count == 0)
            {
                reply.AddRange(new byte[] { 0x00, 0xFF }); // empty list: an entry longer than the frame ends the parse
            }
            return reply.ToArray();
        }

        private static void AddTlv(List<byte> list, byte tag, byte[] value)
        {
            list.Add(tag);
            list.Add((byte)value.Length);
            list.AddRange(value);
        }

        private static byte[] Uid(object card)
        {
            return (card as LegicCard)?.Uid ?? (card as MifareClassicCard)?.Uid ?? ((DesfireCard)card).Uid;
        }

        private byte[] SelectTxp(byte[] p)
        {
            if (p.Length != 4) return new[] { WrongLength, (byte)0 };
            if (p[0] != _foundRf || p[1] >= _found.Count || p[2] > 1 || p[3] > 2) return new[] { WrongParameter, (byte)0 };
            if (_state == StateIdle) return new[] { WrongState, (byte)0 };
            Deselect();
            _state = StateRfOn;
            var card = _found[p[1]];
            if (!_field.Contains(card)) return new[] { NoTxp, (byte)0 };
            var legic = card as LegicCard;
            if (p[2] == 0x00)
            {
                if (legic == null) return new[] { GeneralError, (byte)0 }; // no LEGIC file system on the card
                _selected = card;
                _state = StateLegicFs;
                return new[] { Ok, (byte)(legic.Advant ? 0x09 : 0x02) };
            }
            if (legic != null && !legic.Advant) return new[] { GeneralError, (byte)0 };
            _selected = card;
            _state = StateTransparent;
            return new[] { Ok, (byte)(card is DesfireCard ? 0xF1 : 0xF0) };
        }

        private LegicCard SelectedLegic(out byte status)
        {
            var legic = _selected as LegicCard;
            status = _selected == null || !_field.Contains(_selected) ? NoTxp : legic == null || _state < StateLegicFs || _state > StateSegmentSelected ? WrongState : Ok;
            return status == Ok ? legic : null;
        }

        private byte[] SegmentReply(byte status, LegicSegment s, int dataLength)
        {
            var stamp = s?.Stamp ?? new byte[0];
            var reply = new List<byte> { status, (byte)(s == null ? 0 : s.Number - 1), s?.Type ?? 0, (byte)(IsMaster(s) ? 0x02 : 0x00), (byte)stamp.Length };
            reply.AddRange(stamp);
            reply.AddRange(new byte[] { 0x00, (byte)(dataLength >> 8), (byte)dataLength });
            return reply.ToArray();
        }

        private static bool IsMaster(LegicSegment s)
        {
            return s != null && (s.Type == 0x02 || s.Type == 0x03 || s.Type == 0xC0);
        }

        private byte[] SearchSegment(byte[] p)
        {
            if (p.Length < 3 || p.Length != 3 + p[2]) return SegmentReply(WrongLength, null, 0);
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return SegmentReply(status, null, 0);
            var stamp = p.Skip(3).ToArray();
            var segment = card.Segments.FirstOrDefault(s => s.Number - 1 >= p[0] && (p[1] == 0 || s.Type == p[1]) && s.Matches(stamp));
            if (segment == null)
            {
                _segment = null;
                _state = StateLegicFs;
                return SegmentReply(GeneralError, null, 0);
            }
            _segment = segment;
            _stampKnown = stamp.Length;
            _state = StateSegmentSelected;
            return SegmentReply(Ok, segment, View(card, segment).Length);
        }

        /// <summary>The bytes a reader addresses in a segment: prime has the stamp in front of the data.</summary>
        private static byte[] View(LegicCard card, LegicSegment s)
        {
            return card.Advant ? s.Data : s.Stamp.Concat(s.Data).ToArray();
        }

        private byte[] ReadSegment(byte[] p)
        {
            if (p.Length != 3) return new[] { WrongLength, (byte)0 };
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return new[] { status, (byte)0 };
            if (_segment == null || !card.Segments.Contains(_segment)) return new[] { WrongState, (byte)0 };
            int address = (p[0] << 8) | p[1];
            var view = View(card, _segment);
            if (address + p[2] > view.Length) return new[] { WrongParameter, (byte)0 };
            if (!_segment.CanRead(_stampKnown)) return new[] { AuthorizationMissing, (byte)0 };
            return new[] { Ok, p[2] }.Concat(view.Skip(address).Take(p[2])).ToArray();
        }

        private byte[] WriteSegment(byte[] p)
        {
            if (p.Length < 3 || p.Length != 3 + p[2]) return new[] { WrongLength };
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return new[] { status };
            if (_segment == null || !card.Segments.Contains(_segment)) return new[] { WrongState };
            int address = ((p[0] << 8) | p[1]) - (card.Advant ? 0 : _segment.Stamp.Length);
            var data = p.Skip(3).ToArray();
            if (address < 0) return new[] { AuthorizationMissing }; // the stamp of a prime segment is never written
            if (address + data.Length > _segment.Data.Length) return new[] { WrongParameter };
            if (!_segment.CanWrite(address, _stampKnown)) return new[] { AuthorizationMissing };
            _segment.Write(address, data);
            return new[] { Ok };
        }

        private bool MasterFor(byte[] stamp)
        {
            if (DateTime.UtcNow > _masterUntil) _masterStamps.Clear();
            return _masterStamps.Any(m => m.Length <= stamp.Length && stamp.Take(m.Length).SequenceEqual(m));
        }

        private byte[] AddMasterData(byte[] p)
        {
            if (p.Length != 2) return new[] { WrongLength, (byte)0 };
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return new[] { status, (byte)0 };
            if (_segment == null || !card.Segments.Contains(_segment)) return new[] { WrongState, (byte)0 };
            if (!IsMaster(_segment)) return new[] { GeneralError, (byte)0 };
            _masterStamps.Add(_segment.Stamp);
            _masterUntil = DateTime.UtcNow.AddSeconds(_masterTimeout);
            return new[] { Ok, (byte)_masterStamps.Count };
        }

        private byte[] AddSegment(byte[] p)
        {
            // sn 01 len 00 00 type 00 L stamp[L] crypt 00 00 WRC 00 WRP RD dataLen(2)
            if (p.Length < 8 || p.Length != 17 + p[7] || p[2] != 14 + p[7]) return new[] { WrongLength, (byte)0 };
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return new[] { status, (byte)0 };
            int l = p[7];
            var stamp = p.Skip(8).Take(l).ToArray();
            if (!MasterFor(stamp)) return new[] { AuthorizationMissing, (byte)0 };
            var segment = new LegicSegment(p[5], stamp, new byte[(p[15 + l] << 8) | p[16 + l]])
            {
                Crypt = p[8 + l],
                WriteCondition = p[11 + l],
                WriteProtection = p[13 + l],
                ReadDisabled = p[14 + l] != 0
            };
            if (!card.Add(segment)) return new[] { (byte)0x80, (byte)0 };
            _segment = null;
            _state = StateLegicFs;
            return new[] { Ok, (byte)(segment.Number - 1) };
        }

        private byte[] RemoveSegment(byte[] p)
        {
            if (p.Length != 1) return new[] { WrongLength, (byte)0 };
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return new[] { status, (byte)0 };
            var segment = card.Segment(p[0] + 1);
            if (segment == null) return new[] { WrongParameter, (byte)0 };
            if (!MasterFor(segment.Stamp)) return new[] { AuthorizationMissing, (byte)0 };
            card.Delete(segment.Number);
            _segment = null;
            _state = StateLegicFs;
            return new[] { Ok, p[0] };
        }

        private byte[] GetInfo(byte[] p)
        {
            if (p.Length != 2) return new[] { WrongLength, (byte)0 };
            byte status;
            var card = SelectedLegic(out status);
            if (card == null) return new[] { status, (byte)0 };
            var reply = new List<byte> { Ok, p[1] };
            if (p[0] == 0x00)
            {
                // transponder file system: family, FS version, year, week, data length
                var used = card.Capacity - card.Free;
                AddTlv(reply, 0x03, new byte[] { 0x00, (byte)(card.Advant ? 0x02 : 0x01), 0x01, 0x00, 0x00, (byte)(used >> 8), (byte)used });
                return reply.ToArray();
            }
            if (p[0] != 0x01) return new[] { WrongParameter, (byte)0 };
            var s = card.Segment(p[1] + 1);
            if (s == null) return new[] { GeneralError, (byte)0 };
            if (s.ReadDisabled)
            {
                AddTlv(reply, 0x01, new byte[] { 0x03, (byte)(s.Length >> 8), (byte)s.Length });
                return reply.ToArray();
            }
            // prime counts the stamp in the data length and in the write protection
            int before = card.Advant ? 0 : s.Stamp.Length;
            int dataLength = before + s.Data.Length, wrp = before + s.WriteProtection;
            var value = new List<byte> { (byte)(s.Number >> 8), (byte)s.Number, s.Type, 0x00, (byte)s.Stamp.Length };
            value.AddRange(s.Stamp);
            value.AddRange(new byte[]
            {
                s.Crypt, 0x00, (byte)(s.Stamp.Length > 0 ? 1 : 0), s.WriteCondition, (byte)(wrp >> 8), (byte)wrp,
                (byte)(s.ReadDisabled ? 1 : 0), (byte)(dataLength >> 8), (byte)dataLength, (byte)(s.Length >> 8), (byte)s.Length
            });
            AddTlv(reply, 0x02, value.ToArray());
            return reply.ToArray();
        }

        private byte[] GetIdb(byte[] p)
        {
            if (p.Length != 1) return new[] { WrongLength, (byte)0 };
            switch (p[0])
            {
                case 0x00:
                    // tag, length, reader type, hardware version (4), firmware version (4)
                    return new byte[] { Ok, 0x00, 0x09, ReaderType, 0x01, 0x00, 0x00, 0x00 }.Concat(Firmware).ToArray();
                case 0x1F:
                    return new byte[] { Ok, 0x1F, 0x01, (byte)(MifareClassicSupported ? 0x01 : 0x00) };
                default:
                    return new byte[] { 0x80, p[0] };
            }
        }

        private byte[] Envelope(byte[] p)
        {
            if (p.Length < 1 || p.Length != 1 + p[0]) return new[] { WrongLength, (byte)0 };
            var card = _selected as DesfireCard;
            if (_selected == null || !_field.Contains(_selected)) return new[] { NoTxp, (byte)0 };
            if (card == null || _state != StateTransparent) return new[] { WrongState, (byte)0 };
            var answer = card.Process(p.Skip(1).ToArray());
            if (answer == null || answer.Length == 0) return new[] { (byte)0x80, (byte)0 };
            return new[] { Ok, (byte)answer.Length }.Concat(answer).ToArray();
        }

        private MifareClassicCard SelectedClassic(out byte status)
        {
            var card = _selected as MifareClassicCard;
            status = _selected == null || !_field.Contains(_selected) ? NoTxp : card == null || _state != StateTransparent ? WrongState : Ok;
            return status == Ok ? card : null;
        }

        private byte[] AuthenticateMifare(byte[] p)
        {
            // 01 02 keyType block 0C 06 key[6]
            if (p.Length != 12 || p[4] != 0x0C || p[5] != 0x06) return new[] { WrongLength, (byte)0 };
            if (p[0] != 0x01 || p[1] != 0x02 || p[2] > 1) return new[] { WrongParameter, (byte)0 };
            byte status;
            var card = SelectedClassic(out status);
            if (card == null) return new[] { status, (byte)0 };
            if (card.Authenticate(p[3], p[2] == 1, p.Skip(6).ToArray())) return new[] { Ok, (byte)0 };
            _selected = null; // a failed authentication halts the card: it must be selected again
            _state = StateRfOn;
            return new[] { (byte)0x80, (byte)0 };
        }

        private byte[] Mifare(byte[] p)
        {
            // 00 02 cmd block [01 10 data16]
            if (p.Length < 4 || p[0] != 0x00 || p[1] != 0x02) return new[] { WrongParameter, (byte)0 };
            byte status;
            var card = SelectedClassic(out status);
            if (card == null) return new[] { status, (byte)0 };
            if (p[2] == 0x00 && p.Length == 4)
            {
                var block = card.ReadBlock(p[3]);
                return block == null ? new[] { GeneralError, (byte)0 } : new[] { Ok, (byte)16 }.Concat(block).ToArray();
            }
            if (p[2] == 0x01 && p.Length == 22 && p[4] == 0x01 && p[5] == 0x10)
            {
                return new[] { card.WriteBlock(p[3], p.Skip(6).ToArray()) ? Ok : GeneralError, (byte)0 };
            }
            return new[] { WrongLength, (byte)0 };
        }
    }
}
