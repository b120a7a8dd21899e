// Stand-in for a MIFARE DESFire EV1 card: applications, standard data files and keys, legacy 3DES (0A) and AES (AA)
// authentication, plain, MAC and enciphered communication and the multi-frame (AF) commands of the native command set,
// all computed from the bytes received. Native framing: request = CMD data..., response = STATUS data...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Quarevia.Stubs.Devices.Cards
{
    public class DesfireCard
    {
        private class Application
        {
            public byte KeySettings;
            public byte KeySettings2;
            public byte[][] Keys;
            public readonly SortedDictionary<byte, DataFile> Files = new SortedDictionary<byte, DataFile>();
            /// <summary>
            /// Key settings 2 with 40 (3K3DES) counts as not AES here, and 1A, the ISO
            /// authentication a real EV1 card uses for such keys, is not handled, so those
            /// applications can only be authenticated with 0A.
            /// </summary>
            public bool Aes { get { return (KeySettings2 & 0xC0) == 0x80; } }
        }

        private class DataFile
        {
            public byte CommMode;
            public ushort AccessRights;
            public byte[] Data;
        }

        private readonly object _lock = new object();
        private readonly byte[] _uid;
        private readonly SortedDictionary<int, Application> _applications = new SortedDictionary<int, Application>();
        private Application _selected;
        private int _selectedId;
        private byte[] _randomUid;
        private int _authKey = -1;
        private bool _aesSession;
        private byte[] _sessionKey;
        private byte[] _iv;
        private Func<byte[], byte[]> _next;

        /// <summary>A card with its 7-byte UID and its PICC master key (16 bytes, 2K3DES or AES), settings 0F.</summary>
        public DesfireCard(byte[] uid, byte[] piccMasterKey, bool aesMasterKey = false)
        {
            _uid = uid;
            _applications[0] = new Application { KeySettings = 0x0F, KeySettings2 = (byte)(aesMasterKey ? 0x81 : 0x01), Keys = new[] { piccMasterKey } };
            _selected = _applications[0];
        }

        /// <summary>The UID answered at anticollision (a random 4-byte ID 08xxxxxx once random ID is configured).</summary>
        public byte[] Uid
        {
            // Once set, the random ID stays the same for the life of this card object, whereas a
            // real card draws a new one at each activation.
            get { return (byte[])(_randomUid ?? _uid).Clone(); }
        }

        /// <summary>Adds an application (AID, key settings 1 and 2 as for CreateApplication) whose keys all hold the given value.</summary>
        public void AddApplication(int applicationId, byte keySettings, byte keySettings2, byte[] key)
        {
            _applications[applicationId] = new Application
            {
                KeySettings = keySettings, KeySettings2 = keySettings2,
                Keys = Enumerable.Range(0, keySettings2 & 0x0F).Select(i => (byte[])key.Clone()).ToArray()
            };
        }

        /// <summary>Adds a standard data file (communication mode 00 plain, 01 MAC, 03 enciphered) holding the data.</summary>
        public void AddStandardFile(int applicationId, byte fileId, byte commMode, ushort accessRights, byte[] data)
        {
            _applications[applicationId].Files[fileId] = new DataFile { CommMode = commMode, AccessRights = accessRights, Data = (byte[])data.Clone() };
        }

        /// <summary>Handles one frame sent to the card and returns the card's answer, status byte first.</summary>
        public byte[] Process(byte[] command)
        {
            lock (_lock)
            {
                var next = _next;
                _next = null;
                if (command == null || command.Length == 0) return Fail(0x7E);
                if (command[0] == 0xAF) return next != null ? next(command) : Fail(0x1C);
                // EV1 secure messaging: every command not enciphered runs through the CMAC to advance the IV
                if (_aesSession && command[0] != 0x3D && command[0] != 0xC4 && command[0] != 0x54 && command[0] != 0x5C) Cmac(command);
                try
                {
                    switch (command[0])
                    {
                        case 0x0A: return AuthenticateLegacy(command);
                        case 0xAA: return AuthenticateAes(command);
                        case 0x5A: return SelectApplication(command);
                        case 0x45: return !ListAllowed() ? Fail(0x9D) : Reply(new[] { _selected.KeySettings, _selected.KeySettings2 });
                        case 0x6A: return GetApplicationIds();
                        case 0x6F: return !ListAllowed() ? Fail(0x9D) : Reply(_selected.Files.Keys.ToArray());
                        case 0xF5: return GetFileSettings(command);
                        case 0xBD: return ReadData(command);
                        case 0x3D: return WriteData(command);
                        case 0xCA: return CreateApplication(command);
                        case 0xDA: return DeleteApplication(command);
                        case 0xCD: return CreateStdDataFile(command);
                        case 0xDF: return DeleteFile(command);
                        case 0xFC: return FormatPicc();
                        case 0x51: return _authKey < 0 ? Fail(0xAE) : Reply(Encipher(_uid), false);
                        case 0x60: return GetVersion();
                        case 0xC4: return ChangeKey(command);
                        case 0x54: return ChangeKeySettings(command);
                        case 0x5C: return SetConfiguration(command);
                        // Value, record and backup files, CommitTransaction (C7), GetKeyVersion
                        // (64), GetFreeMemory (6E) and the ISO 7816 wrapped commands all land here
                        // and answer 1C, though a real EV1 card supports them.
                        default: return Fail(0x1C);
                    }
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException)
                {
                    return Fail(0x7E);
                }
            }
        }

        #region commands

        private byte[] AuthenticateLegacy(byte[] command)
        {
            ResetAuthentication();
            if (command.Length != 2) return Fail(0x7E);
            int keyNumber = command[1];
            if (keyNumber >= _selected.Keys.Length) return Fail(0x40);
            if (_selected.Aes) return Fail(0xAE);
            var key = _selected.Keys[keyNumber];
            var rndB = RandomNumberGenerator.GetBytes(8);
            _next = frame =>
            {
                if (frame.Length != 17) return Fail(0x7E);
                // the reader deciphers in "send mode": y1 = D(RndA), y2 = D(RndB' ^ y1)
                var rndA = TripleDes(key, Sub(frame, 1, 8));
                if (!Xor(TripleDes(key, Sub(frame, 9, 8)), Sub(frame, 1, 8)).SequenceEqual(RotateLeft(rndB))) return Fail(0xAE);
                int offset = Enumerable.Range(0, 8).All(i => (key[i] & 0xFE) == (key[i + 8] & 0xFE)) ? 0 : 4;
                _sessionKey = Concat(Sub(rndA, 0, 4), Sub(rndB, 0, 4), Sub(rndA, offset, 4), Sub(rndB, offset, 4));
                _authKey = keyNumber;
                return Concat(new byte[] { 0x00 }, TripleDes(key, RotateLeft(rndA)));
            };
            return Concat(new byte[] { 0xAF }, TripleDes(key, rndB));
        }

        private byte[] AuthenticateAes(byte[] command)
        {
            ResetAuthentication();
            if (command.Length != 2) return Fail(0x7E);
            int keyNumber = command[1];
            if (keyNumber >= _selected.Keys.Length) return Fail(0x40);
            if (!_selected.Aes) return Fail(0xAE);
            var key = _selected.Keys[keyNumber];
            var rndB = RandomNumberGenerator.GetBytes(16);
            var encryptedRndB = AesCbc(key, new byte[16], rndB, true);
            _next = frame =>
            {
                if (frame.Length != 33) return Fail(0x7E);
                var plain = AesCbc(key, encryptedRndB, Sub(frame, 1, 32), false);
                if (!Sub(plain, 16, 16).SequenceEqual(RotateLeft(rndB))) return Fail(0xAE);
                var rndA = Sub(plain, 0, 16);
                _sessionKey = Concat(Sub(rndA, 0, 4), Sub(rndB, 0, 4), Sub(rndA, 12, 4), Sub(rndB, 12, 4));
                _iv = new byte[16];
                _aesSession = true;
                _authKey = keyNumber;
                return Concat(new byte[] { 0x00 }, AesCbc(key, Sub(frame, 17, 16), RotateLeft(rndA), true));
            };
            return Concat(new byte[] { 0xAF }, encryptedRndB);
        }

        private byte[] SelectApplication(byte[] command)
        {
            ResetAuthentication();
            if (command.Length != 4) return Fail(0x7E);
            Application application;
            if (!_applications.TryGetValue(Int24(command, 1), out application)) return Fail(0xA0);
            _selected = application;
            _selectedId = Int24(command, 1);
            return new byte[] { 0x00 };
        }

        private byte[] GetApplicationIds()
        {
            if (_selectedId != 0) return Fail(0x1C);
            if (!ListAllowed()) return Fail(0x9D);
            var ids = _applications.Keys.Where(id => id != 0).SelectMany(id => new[] { (byte)id, (byte)(id >> 8), (byte)(id >> 16) });
            return Reply(ids.ToArray(), true, 57);
        }

        private byte[] GetFileSettings(byte[] command)
        {
            DataFile file;
            if (!_selected.Files.TryGetValue(command[1], out file)) return Fail(0xF0);
            if (!ListAllowed()) return Fail(0x9D);
            int size = file.Data.Length;
            return Reply(new byte[] { 0x00, file.CommMode, (byte)file.AccessRights, (byte)(file.AccessRights >> 8), (byte)size, (byte)(size >> 8), (byte)(size >> 16) });
        }

        private byte[] ReadData(byte[] command)
        {
            if (command.Length != 8) return Fail(0x7E);
            DataFile file;
            if (!_selected.Files.TryGetValue(command[1], out file)) return Fail(0xF0);
            int offset = Int24(command, 2), length = Int24(command, 5);
            if (length == 0) length = file.Data.Length - offset;
            if (length < 0 || offset + length > file.Data.Length) return Fail(0xBE);
            int mode = CommMode(file, 12);
            if (mode < 0) return Fail(0x9D);
            var data = Sub(file.Data, offset, length);
            if (mode == 3) return Reply(Encipher(data), false);
            if (mode == 1 && !_aesSession) return Reply(Concat(data, LegacyMac(data)), false);
            return Reply(data);
        }

        private byte[] WriteData(byte[] command)
        {
            if (command.Length < 8) return Fail(0x7E);
            DataFile file;
            if (!_selected.Files.TryGetValue(command[1], out file)) return Fail(0xF0);
            int offset = Int24(command, 2), length = Int24(command, 5);
            if (offset + length > file.Data.Length) return Fail(0xBE);
            int mode = CommMode(file, 8);
            if (mode < 0) return Fail(0x9D);
            int total = 8 + (mode == 3 ? Padded(length + (_aesSession ? 4 : 2), _aesSession ? 16 : 8) : length + (mode == 1 ? (_aesSession ? 8 : 4) : 0));
            return Collect(command, total, full =>
            {
                byte[] data;
                if (mode == 3)
                {
                    var plain = Decipher(Sub(full, 8, full.Length - 8));
                    if (!ChecksumOk(plain, length, Sub(full, 0, 8))) return Fail(0x1E);
                    data = Sub(plain, 0, length);
                }
                else
                {
                    data = Sub(full, 8, length);
                    var mac = mode == 1 ? Sub(full, 8 + length, full.Length - 8 - length) : null;
                    if (_aesSession)
                    {
                        var cmac = Cmac(Sub(full, 0, 8 + length));
                        if (mac != null && !cmac.SequenceEqual(mac)) return Fail(0x1E);
                    }
                    else if (mac != null && !LegacyMac(data).SequenceEqual(mac)) return Fail(0x1E);
                }
                Array.Copy(data, 0, file.Data, offset, length);
                return Reply(new byte[0]);
            });
        }

        private byte[] CreateApplication(byte[] command)
        {
            // Only the 6-byte form is taken: the longer form of a real EV1 card, with an ISO file
            // ID and DF name after the key settings, gets 7E here.
            if (command.Length != 6) return Fail(0x7E);
            if (_selectedId != 0) return Fail(0x1C);
            if ((_selected.KeySettings & 0x04) == 0 && _authKey != 0) return Fail(0x9D);
            if (_applications.ContainsKey(Int24(command, 1))) return Fail(0xDE);
            if ((command[5] & 0x0F) == 0 || (command[5] & 0x0F) > 14) return Fail(0x9E);
            // No limit is kept on applications or memory, whereas a real card allows at most 28
            // applications (CE beyond that) and answers 0E when its memory is full.
            AddApplication(Int24(command, 1), command[4], command[5], new byte[16]);
            return Reply(new byte[0]);
        }

        private byte[] DeleteApplication(byte[] command)
        {
            if (command.Length != 4) return Fail(0x7E);
            if (_selectedId != 0 || _authKey != 0) return Fail(0x9D);
            int applicationId = Int24(command, 1);
            if (applicationId == 0 || !_applications.Remove(applicationId)) return Fail(0xA0);
            return Reply(new byte[0]);
        }

        private byte[] CreateStdDataFile(byte[] command)
        {
            // As with applications, the ISO file ID form gets 7E here, and the file size is not
            // checked against free memory: any 24-bit size is allocated.
            if (command.Length != 8) return Fail(0x7E);
            if (_selectedId == 0) return Fail(0x1C);
            if ((_selected.KeySettings & 0x04) == 0 && _authKey != 0) return Fail(0x9D);
            if (_selected.Files.ContainsKey(command[1])) return Fail(0xDE);
            if (command[1] > 0x1F || (command[2] & 0xFC) != 0) return Fail(0x9E);
            AddStandardFile(_selectedId, command[1], command[2], (ushort)(command[3] | command[4] << 8), new byte[Int24(command, 5)]);
            return Reply(new byte[0]);
        }

        private byte[] DeleteFile(byte[] command)
        {
            if (command.Length != 2) return Fail(0x7E);
            if ((_selected.KeySettings & 0x04) == 0 && _authKey != 0) return Fail(0x9D);
            if (!_selected.Files.Remove(command[1])) return Fail(0xF0);
            return Reply(new byte[0]);
        }

        private byte[] FormatPicc()
        {
            if (_selectedId != 0 || _authKey != 0) return Fail(0x9D);
            foreach (var id in _applications.Keys.Where(id => id != 0).ToList()) _applications.Remove(id);
            return Reply(new byte[0]);
        }

        private byte[] GetVersion()
        {
            var production = new byte[] { 0xBA, 0x54, 0x00, 0x10, 0x42, 0x27, 0x26 };
            var payload = Secure(Concat(new byte[] { 0x04, 0x01, 0x01, 0x01, 0x00, 0x1A, 0x05, 0x04, 0x01, 0x01, 0x01, 0x04, 0x1A, 0x05 },
                _randomUid != null ? new byte[7] : _uid, production));
            _next = frame =>
            {
                _next = last => Concat(new byte[] { 0x00 }, Sub(payload, 14, payload.Length - 14));
                return Concat(new byte[] { 0xAF }, Sub(payload, 7, 7));
            };
            return Concat(new byte[] { 0xAF }, Sub(payload, 0, 7));
        }

        private byte[] ChangeKey(byte[] command)
        {
            if (_authKey < 0) return Fail(0xAE);
            int keyNumber = command[1] & 0x0F;
            if (keyNumber >= _selected.Keys.Length) return Fail(0x40);
            int changeKey = _selected.KeySettings >> 4;
            bool allowed = keyNumber == 0 || _selectedId == 0
                ? _authKey == 0 && (_selected.KeySettings & 0x01) != 0
                : changeKey == 0x0E ? _authKey == keyNumber : changeKey != 0x0F && _authKey == changeKey;
            if (!allowed) return Fail(0x9D);
            var plain = Decipher(Sub(command, 2, command.Length - 2));
            // AES: key || version || CRC32(C4 kn key version) [|| CRC32(new key)]; no version for a PICC DES key
            int length = _aesSession && !(_selectedId == 0 && (command[1] & 0x80) == 0) ? 17 : 16;
            if (!ChecksumOk(plain, length, Sub(command, 0, 2))) return Fail(0x1E);
            var key = Sub(plain, 0, 16);
            if (keyNumber != _authKey)
            {
                key = Xor(key, _selected.Keys[keyNumber]);
                int crcLength = _aesSession ? 4 : 2;
                if (!Checksum(key).SequenceEqual(Sub(plain, length + crcLength, crcLength))) return Fail(0x1E);
            }
            // The AES key version byte is covered by the CRC but not stored; a real card keeps it
            // for GetKeyVersion.
            _selected.Keys[keyNumber] = key;
            // Only the 80 (AES) bit of the key number sets the PICC key type here; 40, which
            // selects 3K3DES on a real card, is ignored.
            if (_selectedId == 0) _selected.KeySettings2 = (byte)((command[1] & 0x80) | 0x01);
            if (keyNumber != _authKey) return Reply(new byte[0]);
            ResetAuthentication();
            return new byte[] { 0x00 };
        }

        private byte[] ChangeKeySettings(byte[] command)
        {
            if (_authKey != 0) return Fail(0xAE);
            if ((_selected.KeySettings & 0x08) == 0) return Fail(0x9D);
            var plain = Decipher(Sub(command, 1, command.Length - 1));
            if (!ChecksumOk(plain, 1, new byte[] { 0x54 })) return Fail(0x1E);
            _selected.KeySettings = plain[0];
            return Reply(new byte[0]);
        }

        private byte[] SetConfiguration(byte[] command)
        {
            if (_selectedId != 0 || _authKey != 0) return Fail(0xAE);
            // Only option 00 is taken; a real EV1 card also accepts option 01 (default key) and 02
            // (user ATS), which answer 9E here.
            if (command[1] != 0x00) return Fail(0x9E);
            var plain = Decipher(Sub(command, 2, command.Length - 2));
            if (!ChecksumOk(plain, 1, new byte[] { 0x5C, 0x00 })) return Fail(0x1E);
            // Only bit 02 (random ID) takes effect; bit 01, which disables FormatPICC on a real
            // card, is ignored, so FC still formats.
            if ((plain[0] & 0x02) != 0 && _randomUid == null) _randomUid = Concat(new byte[] { 0x08 }, RandomNumberGenerator.GetBytes(3));
            return Reply(new byte[0]);
        }

        #endregion

        #region secure messaging

        private byte[] Fail(byte status)
        {
            ResetAuthentication();
            return new[] { status };
        }

        private void ResetAuthentication()
        {
            _authKey = -1;
            _aesSession = false;
            _sessionKey = null;
            _iv = null;
        }

        private bool ListAllowed()
        {
            return (_selected.KeySettings & 0x02) != 0 || _authKey == 0;
        }

        /// <summary>Communication mode of a file access (shift 12 read, 8 write), -1 if denied; free access (E) is plain.</summary>
        private int CommMode(DataFile file, int shift)
        {
            int key = (file.AccessRights >> shift) & 0x0F, readWrite = (file.AccessRights >> 4) & 0x0F;
            if (_authKey >= 0 && (_authKey == key || _authKey == readWrite)) return (file.CommMode & 0x03) == 0x02 ? 0 : file.CommMode & 0x03;
            return key == 0x0E || readWrite == 0x0E ? 0 : -1;
        }

        /// <summary>OK answer of the data (with CMAC in an AES session), cut in frames chained by AF.</summary>
        private byte[] Reply(byte[] data, bool secure = true, int frameSize = 59)
        {
            var payload = secure ? Secure(data) : data;
            if (payload.Length <= frameSize) return Concat(new byte[] { 0x00 }, payload);
            _next = frame => frame.Length != 1 ? Fail(0x7E) : Reply(Sub(payload, frameSize, payload.Length - frameSize), false, frameSize);
            return Concat(new byte[] { 0xAF }, Sub(payload, 0, frameSize));
        }

        private byte[] Secure(byte[] data)
        {
            return _aesSession ? Concat(data, Cmac(Concat(data, new byte[] { 0x00 }))) : data;
        }

        /// <summary>Gathers a command sent in several frames (AF continuations) up to its expected length.</summary>
        private byte[] Collect(byte[] received, int total, Func<byte[], byte[]> complete)
        {
            if (received.Length > total) return Fail(0x7E);
            if (received.Length == total) return complete(received);
            _next = frame => Collect(Concat(received, Sub(frame, 1, frame.Length - 1)), total, complete);
            return new byte[] { 0xAF };
        }

        private byte[] Checksum(byte[] data)
        {
            return _aesSession ? Crc32(data) : Crc16(data);
        }

        /// <summary>Checks the CRC following the data (AES: CRC32 over the command header and the data; 3DES: CRC16 over the data).</summary>
        private bool ChecksumOk(byte[] plain, int length, byte[] header)
        {
            var crc = Checksum(_aesSession ? Concat(header, Sub(plain, 0, length)) : Sub(plain, 0, length));
            return crc.SequenceEqual(Sub(plain, length, crc.Length));
        }

        private byte[] Encipher(byte[] data)
        {
            if (_aesSession)
            {
                var cipher = AesCbc(_sessionKey, _iv, Pad(Concat(data, Crc32(Concat(data, new byte[] { 0x00 }))), 16), true);
                _iv = Sub(cipher, cipher.Length - 16, 16);
                return cipher;
            }
            var plain = Pad(Concat(data, Crc16(data)), 8);
            var result = new byte[plain.Length];
            var previous = new byte[8];
            for (int i = 0; i < plain.Length; i += 8)
            {
                previous = TripleDes(_sessionKey, Xor(Sub(plain, i, 8), previous));
                Array.Copy(previous, 0, result, i, 8);
            }
            return result;
        }

        private byte[] Decipher(byte[] cipher)
        {
            if (_aesSession)
            {
                var plain = AesCbc(_sessionKey, _iv, cipher, false);
                _iv = Sub(cipher, cipher.Length - 16, 16);
                return plain;
            }
            // inverse of the reader's legacy "send mode" y(i) = D(x(i) ^ y(i-1))
            var result = new byte[cipher.Length];
            var previous = new byte[8];
            for (int i = 0; i < cipher.Length; i += 8)
            {
                Array.Copy(Xor(TripleDes(_sessionKey, Sub(cipher, i, 8)), previous), 0, result, i, 8);
                previous = Sub(cipher, i, 8);
            }
            return result;
        }

        private byte[] LegacyMac(byte[] data)
        {
            var padded = Pad(data, 8);
            var block = new byte[8];
            for (int i = 0; i < padded.Length; i += 8) block = TripleDes(_sessionKey, Xor(block, Sub(padded, i, 8)));
            return Sub(block, 0, 4);
        }

        /// <summary>AES CMAC (8 first bytes) chained from the running IV; the IV becomes the last block.</summary>
        private byte[] Cmac(byte[] data)
        {
            var k1 = ShiftLeft(AesCbc(_sessionKey, new byte[16], new byte[16], true));
            var k2 = ShiftLeft(k1);
            var message = Pad(data, 16);
            var subKey = k1;
            if (data.Length % 16 != 0 || data.Length == 0)
            {
                if (data.Length == 0) message = new byte[16];
                message[data.Length] = 0x80;
                subKey = k2;
            }
            Array.Copy(Xor(Sub(message, message.Length - 16, 16), subKey), 0, message, message.Length - 16, 16);
            var cipher = AesCbc(_sessionKey, _iv, message, true);
            _iv = Sub(cipher, cipher.Length - 16, 16);
            return Sub(_iv, 0, 8);
        }

        #endregion

        #region primitives

        private static byte[] ShiftLeft(byte[] block)
        {
            var result = new byte[16];
            for (int i = 0; i < 16; i++) result[i] = (byte)((block[i] << 1) | (i < 15 ? block[i + 1] >> 7 : 0));
            if ((block[0] & 0x80) != 0) result[15] ^= 0x87;
            return result;
        }

        private static byte[] AesCbc(byte[] key, byte[] iv, byte[] data, bool encrypt)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = key;
                return encrypt ? aes.EncryptCbc(data, iv, PaddingMode.None) : aes.DecryptCbc(data, iv, PaddingMode.None);
            }
        }

        /// <summary>2K3DES encryption of one block (E K1, D K2, E K1); equal halves give single DES.</summary>
        private static byte[] TripleDes(byte[] key, byte[] block)
        {
            // the key goes in through CreateEncryptor: the Key property refuses the all-zero keys of new cards
            using (var tripleDes = TripleDES.Create())
            {
                tripleDes.Mode = CipherMode.ECB;
                tripleDes.Padding = PaddingMode.None;
                using (var encryptor = tripleDes.CreateEncryptor(key, null))
                {
                    return encryptor.TransformFinalBlock(block, 0, block.Length);
                }
            }
        }

        /// <summary>CRC_A (ISO 14443-3, preset 6363), little endian.</summary>
        private static byte[] Crc16(byte[] data)
        {
            int crc = 0x6363;
            foreach (var b in data)
            {
                int x = (b ^ crc) & 0xFF;
                x = (x ^ (x << 4)) & 0xFF;
                crc = ((crc >> 8) ^ (x << 8) ^ (x << 3) ^ (x >> 4)) & 0xFFFF;
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }

        /// <summary>DESFire EV1 CRC32 (reflected EDB88320, preset FFFFFFFF, no final XOR), little endian.</summary>
        private static byte[] Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return new[] { (byte)crc, (byte)(crc >> 8), (byte)(crc >> 16), (byte)(crc >> 24) };
        }

        private static int Padded(int length, int block)
        {
            return (length + block - 1) / block * block;
        }

        private static byte[] Pad(byte[] data, int block)
        {
            var result = new byte[Padded(data.Length, block)];
            Array.Copy(data, result, data.Length);
            return result;
        }

        private static int Int24(byte[] data, int offset)
        {
            return data[offset] | data[offset + 1] << 8 | data[offset + 2] << 16;
        }

        private static byte[] RotateLeft(byte[] data)
        {
            return Concat(Sub(data, 1, data.Length - 1), Sub(data, 0, 1));
        }

        private static byte[] Xor(byte[] a, byte[] b)
        {
            return a.Select((x, i) => (byte)(x ^ b[i])).ToArray();
        }

        private static byte[] Sub(byte[] data, int offset, int length)
        {
            var result = new byte[length];
            Array.Copy(data, offset, result, 0, length);
            return result;
        }

        private static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }

        #endregion
    }
}
