// Stand-in for a MIFARE Classic card (1K or 4K): 16-byte blocks grouped in sectors whose trailer holds key A, the
// access bits and key B. The reader's Crypto1 authentication is modelled by comparing the presented key with the
// sector key; blocks of a sector can be read and written only after it was authenticated.
using System;
using System.Linq;

namespace Quarevia.Stubs.Devices.Cards
{
    public class MifareClassicCard
    {
        private static readonly byte[] TransportKey = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        private static readonly byte[] TransportAccess = { 0xFF, 0x07, 0x80, 0x69 };
        private readonly byte[][] _blocks;
        private int _authenticatedSector = -1;

        /// <param name="uid">4- or 7-byte UID.</param>
        /// <param name="blocks">64 (1K, SAK 08) or 256 (4K, SAK 18).</param>
        public MifareClassicCard(byte[] uid, int blocks = 64)
        {
            Uid = uid;
            Sak = (byte)(blocks > 64 ? 0x18 : 0x08);
            Atqa = new byte[] { 0x00, (byte)(uid.Length == 7 ? 0x44 : 0x04) };
            _blocks = Enumerable.Range(0, blocks).Select(i => new byte[16]).ToArray();
            Array.Copy(uid, _blocks[0], Math.Min(uid.Length, 16));
            for (int sector = 0; sector < SectorOf(blocks - 1) + 1; sector++)
            {
                SetKeys(sector, TransportKey, TransportKey);
            }
        }

        public byte[] Uid { get; }

        public byte Sak { get; set; }

        public byte[] Atqa { get; }

        public int BlockCount
        {
            get { return _blocks.Length; }
        }

        /// <summary>Sector of a block (4 blocks per sector, 16 in the upper sectors of a 4K card).</summary>
        public static int SectorOf(int block)
        {
            return block < 128 ? block / 4 : 32 + (block - 128) / 16;
        }

        /// <summary>The trailer block (keys and access bits) of a sector.</summary>
        public static int TrailerOf(int sector)
        {
            return sector < 32 ? sector * 4 + 3 : 128 + (sector - 32) * 16 + 15;
        }

        /// <summary>Sets the 6-byte keys A and B of a sector (transport access bits).</summary>
        public void SetKeys(int sector, byte[] keyA, byte[] keyB)
        {
            var trailer = _blocks[TrailerOf(sector)];
            Array.Copy(keyA, 0, trailer, 0, 6);
            Array.Copy(TransportAccess, 0, trailer, 6, 4);
            Array.Copy(keyB, 0, trailer, 10, 6);
        }

        /// <summary>Authenticates the sector of <paramref name="block"/> with key A or B; a wrong key ends any authentication.</summary>
        public bool Authenticate(int block, bool keyB, byte[] key)
        {
            _authenticatedSector = -1;
            if (block < 0 || block >= _blocks.Length || key == null || key.Length < 6)
            {
                return false;
            }
            var sector = SectorOf(block);
            var trailer = _blocks[TrailerOf(sector)];
            if (!key.Take(6).SequenceEqual(trailer.Skip(keyB ? 10 : 0).Take(6)))
            {
                return false;
            }
            _authenticatedSector = sector;
            return true;
        }

        /// <summary>Ends the authentication (card halted or removed from the field).</summary>
        public void Halt()
        {
            _authenticatedSector = -1;
        }

        /// <summary>The 16 bytes of an authenticated block (key A of a trailer reads as zeros); null if not authenticated.</summary>
        public byte[] ReadBlock(int block)
        {
            if (!IsAuthenticated(block))
            {
                return null;
            }
            var data = (byte[])_blocks[block].Clone();
            if (block == TrailerOf(SectorOf(block)))
            {
                Array.Clear(data, 0, 6);
            }
            return data;
        }

        /// <summary>Writes 16 bytes to an authenticated block other than block 0 (manufacturer block).</summary>
        public bool WriteBlock(int block, byte[] data)
        {
            if (block == 0 || !IsAuthenticated(block) || data == null || data.Length != 16)
            {
                return false;
            }
            Array.Copy(data, _blocks[block], 16);
            return true;
        }

        private bool IsAuthenticated(int block)
        {
            return block >= 0 && block < _blocks.Length && SectorOf(block) == _authenticatedSector;
        }
    }
}
