// Stand-in for a LEGIC 2000 reader (SM-2000 family) on a USB serial port: frames "LEN CMD DATA LRC" with an XOR
// checksum, the reader commands the SDK's CommandSet2000 sends, and one card (LEGIC prime/advant, MIFARE Classic or
// DESFire) placed on and removed from its field. Every reply is computed from the request and the card's memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Quarevia.Stubs.Devices.Cards;

namespace Quarevia.Stubs.Devices.Legic2000
{
    /// <summary>
    /// Receive buffers bytes under one lock, cuts out each frame once more bytes than its leading
    /// length byte are held, answers status F1 if the XOR over the frame is not zero, and else
    /// passes the command byte and the bytes before the checksum to Execute, framing and sending
    /// its reply. Handlers share the select mode, the found LEGIC segment and the count of its
    /// stamp bytes given, which Deselect clears on placing or removing a card, on a transponder
    /// search, on command 14 and on a select whose card matches. Parameters too short for a handler
    /// answer status 21.
    /// </summary>
    public class SimulatedLegic2000Reader : SimulatedSerialDevice
    {
        private const int SelectLegic = 0x00;
        private const int SelectTransparent = 0x02;
        private const int SelectMifareClassic = 0x03;
        private const int MasterDataRecords = 16;

        /// <summary>SAK, ATQA and the ATS bytes (T0 TA TB TC) a DESFire EV1 card answers with.</summary>
        private static readonly byte[] DesfireInfo = { 0x20, 0x03, 0x44, 0x04, 0x75, 0x77, 0x81, 0x82 };

        private readonly object _sync = new object();
        private readonly List<byte> _input = new List<byte>();
        private readonly Dictionary<int, byte[]> _userKeys = new Dictionary<int, byte[]>();
        private readonly List<byte[]> _masterData = new List<byte[]>();
        private object _card;
        private int _selectMode = -1;
        private LegicSegment _segment;
        private int _stampKnown;

        /// <param name="firmware">Firmware version (4 bytes); from 6 on the reader handles MIFARE cards.</param>
        public SimulatedLegic2000Reader(params byte[] firmware)
        {
            Firmware = firmware.Length == 4 ? firmware : new byte[] { 6, 0, 0, 0 };
        }

        public byte[] Firmware { get; }

        public void Place(LegicCard card)
        {
            PlaceCard(card);
        }

        public void Place(MifareClassicCard card)
        {
            PlaceCard(card);
        }

        public void Place(DesfireCard card)
        {
            PlaceCard(card);
        }

        /// <summary>Takes the card out of the field.</summary>
        public void Remove()
        {
            PlaceCard(null);
        }

        protected override void Receive(byte[] data)
        {
            lock (_sync)
            {
                _input.AddRange(data);
                while (_input.Count > 0 && _input.Count > _input[0])
                {
                    var frame = _input.Take(_input[0] + 1).ToArray();
                    _input.RemoveRange(0, frame.Length);
                    byte[] reply;
                    if (frame.Aggregate(0, (lrc, b) => lrc ^ b) != 0)
                    {
                        reply = Status(0xF1);
                    }
                    else
                    {
                        try
                        {
                            reply = Execute(frame[1], frame.Skip(2).Take(frame.Length - 3).ToArray());
                        }
                        catch (IndexOutOfRangeException)
                        {
                            reply = Status(0x21);
                        }
                    }
                    Send(Frame(reply));
                }
            }
        }

        /// <summary>Adds the length byte and the XOR checksum around a reply.</summary>
        private static byte[] Frame(byte[] payload)
        {
            var frame = new byte[payload.Length + 2];
            frame[0] = (byte)(payload.Length + 1);
            payload.CopyTo(frame, 1);
            frame[frame.Length - 1] = (byte)frame.Take(frame.Length - 1).Aggregate(0, (lrc, b) => lrc ^ b);
            return frame;
        }

        private void PlaceCard(object card)
        {
            lock (_sync)
            {
                _card = card;
                Deselect();
            }
        }

        private void Deselect()
        {
            (_card as MifareClassicCard)?.Halt();
            _selectMode = -1;
            _segment = null;
            _stampKnown = 0;
        }

        private byte[] Execute(byte command, byte[] p)
        {
            switch (command)
            {
                case 0x30:
                    return Status((byte)(_card == null ? 0x01 : 0x00));
                case 0x14:
                    Deselect();
                    return new byte[] { 0x14, 0x00 };
                case 0xB0:
                case 0xCC:
                    return SearchTxp(command);
                case 0xB1:
                    return SelectTxp(p);
                case 0xB2:
                    return SearchSegment(p);
                case 0xC0:
                    return Read(p);
                case 0xC1:
                    return Write(p);
                case 0xB4:
                    return Envelope(p);
                case 0xB5:
                    return SetParameter(p);
                case 0xB6:
                    return p.SequenceEqual(new byte[] { 0x00, 0x01, 0x02 })
                        ? new byte[] { 0xB6, 0x00, 0x00, 0x01, 0x02, 0, 0, 0, 0, 0, 0 }.Concat(Firmware).ToArray()
                        : new byte[] { 0xB6, 0x02 };
                case 0x9A:
                    return p[0] == 0x01 ? GetUid() : GetSegmentInfo();
                case 0xC8:
                    return Mifare(p);
                case 0xCB:
                    return new byte[] { 0xCB, (byte)(_userKeys.ContainsKey(p[0]) ? 0x00 : 0x01) };
                case 0xC5:
                    return AddSegment(p);
                case 0xC6:
                    return DeleteSegment(p[0]);
                case 0xC3:
                    return AddMasterData();
                default:
                    return Status(0x20);
            }
        }

        /// <summary>Status frame; with a code other than 00/01 it is the reader's error frame.</summary>
        private static byte[] Status(byte status)
        {
            return new byte[] { 0x30, status, 0, 0, 0, 0, 0, 0 };
        }

        /// <summary>RF standard and UID (in the reader's byte order: prime UIDs come rotated) of the card in the field.</summary>
        private byte[] Txp(bool extended)
        {
            byte type = 0x30;
            byte[] uid;
            byte[] info = new byte[0];
            var legic = _card as LegicCard;
            var classic = _card as MifareClassicCard;
            if (legic != null)
            {
                type = (byte)(!legic.Advant ? 0x10 : legic.Iso15693 ? 0x20 : 0x30);
                uid = legic.Advant || legic.Uid.Length != 4 ? legic.Uid : new[] { legic.Uid[3], legic.Uid[0], legic.Uid[1], legic.Uid[2] };
            }
            else if (classic != null)
            {
                uid = classic.Uid;
                info = new byte[] { classic.Sak, classic.Atqa[0], classic.Atqa[1], 0x00 };
            }
            else
            {
                uid = ((DesfireCard)_card).Uid;
                info = DesfireInfo;
            }
            var txp = new List<byte> { type, (byte)uid.Length };
            txp.AddRange(uid);
            if (extended)
            {
                txp.Add((byte)(legic != null ? 0x01 : 0x02));
                txp.Add((byte)info.Length);
                txp.AddRange(info);
            }
            return txp.ToArray();
        }

        private byte[] SearchTxp(byte command)
        {
            Deselect();
            var reply = new List<byte> { command, 0x00 };
            if (command == 0xCC)
            {
                reply.Add(0x00);
            }
            reply.Add((byte)(_card == null ? 0 : 1));
            if (_card != null)
            {
                reply.AddRange(Txp(command == 0xCC));
            }
            return reply.ToArray();
        }

        private byte[] SelectTxp(byte[] p)
        {
            int length = p[1];
            if (_card == null || !p.Take(2 + length).SequenceEqual(Txp(false)))
            {
                return new byte[] { 0xB1, 0x02, 0x00 };
            }
            Deselect();
            int mode = p.Length > 2 + length ? p[2 + length] : SelectLegic;
            var classic = _card as MifareClassicCard;
            switch (mode)
            {
                case SelectLegic:
                    if (!(_card is LegicCard))
                    {
                        return new byte[] { 0xB1, 0x01, 0x00 };
                    }
                    break;
                case SelectTransparent:
                    if (!(_card is DesfireCard))
                    {
                        return new byte[] { 0xB1, 0x04, 0x00 };
                    }
                    break;
                case SelectMifareClassic:
                    byte[] key;
                    if (classic == null)
                    {
                        return new byte[] { 0xB1, 0x04, 0x00 };
                    }
                    if (!_userKeys.TryGetValue(p[3 + length] & 0x7F, out key) || key[0] != 0x06)
                    {
                        return new byte[] { 0xB1, 0x05, 0x00 };
                    }
                    bool keyB = (p[3 + length] & 0x80) != 0;
                    if (!classic.Authenticate(p[4 + length], keyB, key.Skip(keyB ? 9 : 1).Take(6).ToArray()))
                    {
                        return new byte[] { 0xB1, 0x07, 0x00 };
                    }
                    break;
                default:
                    return new byte[] { 0xB1, 0x04, 0x00 };
            }
            _selectMode = mode;
            return new byte[] { 0xB1, 0x00, 0x00 };
        }

        private byte[] SearchSegment(byte[] p)
        {
            var legic = _card as LegicCard;
            if (legic == null || _selectMode != SelectLegic)
            {
                return new byte[] { 0xB2, 0x68, 0x00 };
            }
            var stamp = p[1] == 0x40 ? p.Skip(5).Take(p[3]).ToArray() : new byte[0];
            var segment = legic.Search(Math.Max((int)p[0], 1), stamp);
            if (segment == null)
            {
                return new byte[] { 0xB2, 0x70, 0x00 };
            }
            _segment = segment;
            _stampKnown = stamp.Length;
            return new byte[] { 0xB2, (byte)(segment.CanRead(stamp.Length) ? 0x00 : 0x01), (byte)segment.Number };
        }

        private byte[] Read(byte[] p)
        {
            if (_segment == null)
            {
                return new byte[] { 0xC0, 0x68, 0x00 };
            }
            if (!_segment.CanRead(_stampKnown))
            {
                return new byte[] { 0xC0, 0x60, 0x00 };
            }
            var data = _segment.Read((p[4] << 8) | p[5], p[6]);
            if (data == null)
            {
                return new byte[] { 0xC0, 0x02, 0x00 };
            }
            return new byte[] { 0xC0, 0x00, (byte)data.Length }.Concat(data).ToArray();
        }

        private byte[] Write(byte[] p)
        {
            int address = (p[3] << 8) | p[4];
            var data = p.Skip(6).ToArray();
            if (_segment == null)
            {
                return new byte[] { 0xC1, 0x68 };
            }
            if (!_segment.CanWrite(address, _stampKnown))
            {
                return new byte[] { 0xC1, 0x60 };
            }
            return new byte[] { 0xC1, (byte)(data.Length == p[5] && _segment.Write(address, data) ? 0x00 : 0x01) };
        }

        private byte[] Envelope(byte[] p)
        {
            var desfire = _card as DesfireCard;
            if (desfire == null || _selectMode != SelectTransparent)
            {
                return new byte[] { 0xB4, 0x02, 0x00 };
            }
            var answer = desfire.Process(p.Skip(1).Take(p[0]).ToArray());
            return new byte[] { 0xB4, 0x00, (byte)answer.Length }.Concat(answer).ToArray();
        }

        /// <summary>User key slots: object 41, slot, permanence, 01 21, key type, 32 key bytes (key type 00 clears the slot).</summary>
        private byte[] SetParameter(byte[] p)
        {
            if (p[0] != 0x41 || p.Length != 38)
            {
                return new byte[] { 0xB5, 0x03 };
            }
            if (p[5] == 0x00)
            {
                _userKeys.Remove(p[1]);
            }
            else
            {
                _userKeys[p[1]] = p.Skip(5).ToArray();
            }
            return new byte[] { 0xB5, 0x00 };
        }

        private byte[] GetUid()
        {
            var reply = new List<byte> { 0x9A, 0x01 };
            if (_card != null && _selectMode >= 0)
            {
                var txp = Txp(false);
                var legic = _card as LegicCard;
                reply = new List<byte> { 0x9A, 0x00, 0x00, txp[0], 0x00, 0x00 };
                reply.AddRange(txp.Skip(1));
                if (legic != null && !legic.Advant)
                {
                    reply.Add(legic.Mcc);
                }
                reply[2] = (byte)(reply.Count - 3);
            }
            return Pad(reply, 16);
        }

        /// <summary>Extended segment information of the selected segment; its settings only when the segment may be read.</summary>
        private byte[] GetSegmentInfo()
        {
            if (_segment == null)
            {
                return Pad(new List<byte> { 0x9A, 0x01 }, 12);
            }
            var raw = new List<byte> { (byte)(_segment.Length >> 8), (byte)_segment.Length, 0x01, 0x00, _segment.Type, 0, 0, 0, 0, 0, 0, 0 };
            if (_segment.CanRead(_stampKnown))
            {
                raw.AddRange(new byte[]
                {
                    (byte)(_segment.Stamp.Length > 0 ? 1 : 0), 0x00, (byte)(_segment.Data.Length >> 8), (byte)_segment.Data.Length,
                    (byte)(_segment.WriteProtection >> 8), (byte)_segment.WriteProtection, _segment.WriteCondition,
                    (byte)(_segment.ReadDisabled ? 1 : 0), (byte)_segment.Stamp.Length
                });
                raw.AddRange(_segment.Stamp);
            }
            return new byte[] { 0x9A, 0x00, (byte)raw.Count }.Concat(raw).ToArray();
        }

        private byte[] Mifare(byte[] p)
        {
            var classic = _card as MifareClassicCard;
            if (classic == null || _selectMode != SelectMifareClassic)
            {
                return new byte[] { 0xC8, 0x68 };
            }
            if (p[0] == 0x00)
            {
                var block = classic.ReadBlock(p[1]);
                return block == null ? new byte[] { 0xC8, 0x02 } : new byte[] { 0xC8, 0x00 }.Concat(block).ToArray();
            }
            return new byte[] { 0xC8, (byte)(p[0] == 0x01 && classic.WriteBlock(p[1], p.Skip(2).ToArray()) ? 0x00 : 0x02) };
        }

        /// <summary>Segment number, type, L, 00, crypt, 00, WRP, RD, WRC, data length (2), OL, stamp, n, first n data bytes.</summary>
        private byte[] AddSegment(byte[] p)
        {
            var legic = _card as LegicCard;
            if (legic == null || _selectMode != SelectLegic)
            {
                return new byte[] { 0xC5, 0x68, 0x00 };
            }
            int organisationLevel = p[11];
            int count = p[12 + organisationLevel];
            int dataLength = (p[9] << 8) | p[10];
            if (p[2] != 0x0A + organisationLevel + count || p.Length != 3 + p[2])
            {
                return new byte[] { 0xC5, 0x02, 0x00 };
            }
            if (count > dataLength)
            {
                return new byte[] { 0xC5, 0x01, 0x00 };
            }
            var segment = new LegicSegment(p[1], p.Skip(12).Take(organisationLevel).ToArray(), new byte[dataLength])
            {
                Crypt = p[4],
                WriteProtection = p[6],
                ReadDisabled = p[7] != 0,
                WriteCondition = p[8]
            };
            segment.Write(0, p.Skip(13 + organisationLevel).ToArray());
            if (!legic.Add(segment))
            {
                return new byte[] { 0xC5, 0x71, 0x00 };
            }
            _segment = segment;
            _stampKnown = organisationLevel;
            return new byte[] { 0xC5, 0x00, (byte)segment.Number };
        }

        /// <summary>Deletes a segment; the reader must have selected it knowing the stamp bytes its write condition asks.</summary>
        private byte[] DeleteSegment(int number)
        {
            var legic = _card as LegicCard;
            var segment = legic?.Segment(number);
            if (segment == null || _selectMode != SelectLegic)
            {
                return new byte[] { 0xC6, 0x70, 0x00 };
            }
            if (segment != _segment || !segment.CanWrite(0, _stampKnown))
            {
                return new byte[] { 0xC6, 0x61, 0x00 };
            }
            legic.Delete(number);
            _segment = null;
            return new byte[] { 0xC6, 0x00, 0x00 };
        }

        /// <summary>Stores the stamp of the selected (master token) segment as master data; answers its record number.</summary>
        private byte[] AddMasterData()
        {
            if (_segment == null)
            {
                return new byte[] { 0xC3, 0x04, 0x00 };
            }
            if (!_segment.CanRead(_stampKnown))
            {
                return new byte[] { 0xC3, 0x61, 0x00 };
            }
            int record = _masterData.FindIndex(m => m.SequenceEqual(_segment.Stamp));
            if (record >= 0)
            {
                return new byte[] { 0xC3, 0x02, (byte)record };
            }
            if (_masterData.Count >= MasterDataRecords)
            {
                return new byte[] { 0xC3, 0x01, 0x00 };
            }
            _masterData.Add(_segment.Stamp);
            return new byte[] { 0xC3, 0x00, (byte)(_masterData.Count - 1) };
        }

        private static byte[] Pad(List<byte> reply, int length)
        {
            while (reply.Count < length)
            {
                reply.Add(0x00);
            }
            return reply.ToArray();
        }
    }
}
