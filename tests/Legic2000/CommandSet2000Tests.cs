/*
 * Checks the Legic 2000 command set against a ScriptedPort that records written frames and hands
 * back prepared replies. Each frame starts with the count of bytes after it and ends with a byte
 * that makes the XOR of the whole frame zero.
 */
using System;
using System.Linq;
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000;
using Xunit;

namespace Quarevia.Tests.Legic2000
{
    public class CommandSet2000Tests
    {
        internal static byte[] Hex(string hex)
        {
            // Splits on spaces and reads each piece as hex; the MIFARE Classic tests reuse it.
            return hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(h => Convert.ToByte(h, 16)).ToArray();
        }

        private static CommandSet2000 Reader(ScriptedPort port)
        {
            var commandSet = new CommandSet2000();
            commandSet.Init(port);
            return commandSet;
        }

        [Fact]
        public void Read_frames_the_request_with_length_and_xor_checksum_and_returns_the_reply_data()
        {
            // 07 counts the seven bytes after it, and C9 is the XOR of 07 C0 00 03 0A 0B 0C, so
            // the whole frame XORs to zero.
            var port = new ScriptedPort(Hex("07 C0 00 03 0A 0B 0C C9"));
            byte[] data;

            Assert.True(Reader(port).Read(0x0110, 3, out data));

            // 09 counts the bytes after it, 01 10 is address 0x0110 with the high byte first, 03
            // is the requested count, and DB is the XOR of everything before it.
            Assert.Equal(Hex("09 C0 00 00 00 00 01 10 03 DB"), port.Written.Single());
            Assert.Equal(Hex("0A 0B 0C"), data);
        }

        [Theory]
        [InlineData(true, "03 14 00 17")]
        [InlineData(true, "03 14", "00 17")]
        [InlineData(false, "03 14 00 16")]
        [InlineData(false, "03 14 00 17 00")]
        [InlineData(false, "04 30 21 00 15")]
        [InlineData(false, "")]
        public void A_reply_is_taken_only_as_one_whole_frame_with_its_checksum(bool accepted, params string[] chunks)
        {
            // Each chunk is one read from the port, and a frame split over two reads is still
            // accepted. A wrong checksum, a trailing extra byte, no reply, and a frame refused
            // although its checksum holds each throw CommunicationException.
            var exception = Record.Exception(() => Reader(new ScriptedPort(chunks.Select(Hex).ToArray())).Idle(false));

            if (accepted)
            {
                Assert.Null(exception);
            }
            else
            {
                Assert.IsType<CommunicationException>(exception);
            }
        }

        [Fact]
        public void AddSegment_sends_settings_stamp_and_first_100_bytes_then_writes_the_rest_behind()
        {
            var port = new ScriptedPort(Hex("04 C5 00 02 C3"), Hex("03 C1 00 C2"));
            var segment = new TxpDataSegment
            {
                Type = 0x40, DataWriteProtection = 2, ReadDisable = 1, WriteCondition = 3, DataLength = 120,
                OrganisationLevel = 2, Stamp = Hex("AB CD"), Data = Enumerable.Range(0, 120).Select(i => (byte)i).ToArray()
            };
            int number;

            Assert.True(Reader(port).AddSegment(segment, out number));

            Assert.Equal(2, number);
            var add = port.Written[0];
            // 0x75 counts 117 bytes: 16 header bytes after it, 100 data bytes and the checksum.
            // Within the header, 00 78 is DataLength 120 and 64 is the 100 bytes sent in this
            // frame.
            Assert.Equal(Hex("75 C5 00 40 70 00 00 00 02 01 03 00 78 02 AB CD 64"), add.Take(17));
            Assert.Equal(segment.Data.Take(100), add.Skip(17).Take(100));
            Assert.Equal(0, add.Aggregate(0, (lrc, b) => lrc ^ b));
            // The second frame writes the remaining 20 bytes (0x14) at offset 100 (0x64), directly
            // behind the part sent with the segment.
            Assert.Equal(Hex("1C C1 00 00 00 00 64 14"), port.Written[1].Take(8));
            Assert.Equal(segment.Data.Skip(100), port.Written[1].Skip(8).Take(20));
        }
    }
}
