/*
 * Checks the reader's cryptographic helpers against fixed expected outputs: AES and DES/3DES
 * encrypt-and-decrypt round trips, AES-CMAC with its chained IV, CRC16 with two presets, CRC32,
 * and zero padding. Each input is written as hex and turned into bytes by Hex. The CMAC and CRC
 * cases put guard bytes around the real input and pass an offset and length, so a result that
 * reads bytes outside the range fails.
 */
using System;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Cmac;
using Quarevia.SDK.CardReader.Commons.Cryptography.Crc16;
using Quarevia.SDK.CardReader.Commons.Cryptography.Crc32;
using Quarevia.SDK.CardReader.Commons.Cryptography.Padding;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes;
using Xunit;

namespace Quarevia.Tests.Commons
{
    public class CryptoTests
    {
        /// <summary>
        /// Parses two hex digits per byte, in either case, so both the lowercase and the uppercase
        /// vectors work; an odd-length string throws FormatException.
        /// </summary>
        static byte[] Hex(string hex) => Convert.FromHexString(hex);

        // SP 800-38A F.1.1 (ECB: one block, zero IV), SP 800-38A F.2.1 (CBC, two blocks), SP 800-38A F.1.5 (AES-256, ECB)
        [Theory]
        [InlineData("2b7e151628aed2a6abf7158809cf4f3c", "00000000000000000000000000000000", "6bc1bee22e409f96e93d7e117393172a", "3ad77bb40d7a3660a89ecaf32466ef97")]
        [InlineData("2b7e151628aed2a6abf7158809cf4f3c", "000102030405060708090a0b0c0d0e0f", "6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e51", "7649abac8119b246cee98e9b12e9197d5086cb9b507219ee95db113a917678b2")]
        [InlineData("603deb1015ca71be2b73aef0857d77811f352c073b6108d72d9810a30914dff4", "00000000000000000000000000000000", "6bc1bee22e409f96e93d7e117393172a", "f3eed1bdb5d2a03c064b5a7e3db181f8")]
        public void Aes_MatchesPublishedVectors(string key, string iv, string plain, string cipher)
        {
            // The key and IV are imported before either transform is created, and the decryptor is
            // built from the same key and IV, so the CBC case decrypts with the IV it encrypted
            // with.
            var aes = new AesCryptoFactory().Create();
            aes.ImportKey(Hex(key));
            aes.ImportIv(Hex(iv));
            // plain.Length / 2 turns hex digits into a byte count: for example, 64 digits give 32
            // bytes, which are both CBC blocks in one TransformFinalBlock call.
            Assert.Equal(Hex(cipher), aes.CreateEncryptor().TransformFinalBlock(Hex(plain), 0, plain.Length / 2));
            Assert.Equal(Hex(plain), aes.CreateDecryptor().TransformFinalBlock(Hex(cipher), 0, cipher.Length / 2));
        }

        // DES (8-byte key), 2-key and 3-key 3DES (SP 800-67 sample key)
        [Theory]
        [InlineData("133457799BBCDFF1", "0123456789ABCDEF", "85E813540F0AB405")]
        [InlineData("0123456789ABCDEF23456789ABCDEF01", "5468652071756663", "C44862F70CF2FBDC")]
        [InlineData("0123456789ABCDEF23456789ABCDEF01456789ABCDEF0123", "5468652071756663", "A826FD8CE53B855F")]
        public void TripleDes_MatchesPublishedVectors(string key, string plain, string cipher)
        {
            // No IV is imported, since each vector is one 8-byte block, and the same class takes
            // all three key lengths above: 8, 16 and 24 bytes.
            var tripleDes = new TripleDESCrypto();
            tripleDes.ImportKey(Hex(key));
            Assert.Equal(Hex(cipher), tripleDes.CreateEncryptor().TransformFinalBlock(Hex(plain), 0, 8));
            Assert.Equal(Hex(plain), tripleDes.CreateDecryptor().TransformFinalBlock(Hex(cipher), 0, 8));
        }

        // RFC 4493 AES-CMAC examples 2-4 (complete block, padded last block, several blocks); the MAC is the first 8 bytes, the IV the whole CMAC
        [Theory]
        [InlineData("6bc1bee22e409f96e93d7e117393172a", "079c7f42f8a71f18b2e5183700f31457")]
        [InlineData("6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e5130c81c46a35ce411", "dfa66747de9ae63030ca32611497c827")]
        [InlineData("6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e5130c81c46a35ce411e5fbc1191a0a52eff69f2445df4f9b17ad2b417be66c3710", "51f0bebf7e3b9d92fc49741779363cfe")]
        public void Cmac_ZeroIv_MatchesRfc4493(string message, string cmac)
        {
            // The array starts as 16 zero bytes and is passed by ref. After the call it holds the
            // whole 16-byte CMAC, while the return value holds its first 8 bytes, which is 16 hex
            // digits and hence Substring(0, 16).
            var iv = new byte[16];
            // The leading FF lies before offset 1, and length data.Length - 1 covers exactly the
            // message, so FF must not enter the MAC.
            var data = Hex("FF" + message);
            var mac = Cmac.GetCmacAes(Hex("2b7e151628aed2a6abf7158809cf4f3c"), data, 1, data.Length - 1, ref iv);
            Assert.Equal(Hex(cmac), iv);
            Assert.Equal(Hex(cmac.Substring(0, 16)), mac);
        }

        // CRC_A (ISO 14443-3, preset 6363), CRC-16/MCRF4XX (preset FFFF), both little endian
        [Theory]
        [InlineData("313233343536373839", 0x6363, "05BF")]
        [InlineData("313233343536373839", 0xFFFF, "916F")]
        public void Crc16_KnownValues(string data, int preset, string crc)
        {
            // The AA bytes on both sides fall outside offset 1 and length data.Length / 2, which
            // is nine bytes here. The result is the two CRC bytes, low byte first.
            var bytes = Hex("AA" + data + "AA");
            Assert.Equal(Hex(crc), Crc16.ComputeCrc16(bytes, 1, data.Length / 2, (ushort)preset));
        }

        // DESFire EV1 CRC32 = CRC-32/JAMCRC (no final XOR), little endian
        [Theory]
        [InlineData("313233343536373839", "D9C60B34")]
        [InlineData("", "FFFFFFFF")]
        public void Crc32_KnownValues(string data, string crc)
        {
            // With empty data the length is 0, and the result is the FFFFFFFF preset left as is,
            // because no final XOR is applied.
            var bytes = Hex("AA" + data + "AA");
            Assert.Equal(Hex(crc), Crc32.ComputeCrc32(bytes, 1, data.Length / 2));
        }

        /// <summary>
        /// The cases are a 3-byte slice from offset 1 padded to 8, exactly one block left unchanged
        /// with no extra block added, and 9 bytes padded with seven zeros to 16.
        /// </summary>
        [Theory]
        [InlineData("0102030405", 1, 3, 8, "0203040000000000")]
        [InlineData("0102030405060708", 0, 8, 8, "0102030405060708")]
        [InlineData("01020304050607080910", 0, 9, 8, "01020304050607080900000000000000")]
        public void Padding_FillsWithZerosToTheBlockSize(string data, int offset, int length, int blockSize, string padded)
        {
            Assert.Equal(Hex(padded), Padding.Add(Hex(data), offset, length, blockSize));
        }
    }
}
