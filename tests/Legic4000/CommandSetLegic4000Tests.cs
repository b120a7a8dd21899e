/*
 * Checks the Legic 4000 command set against a ScriptedPort. Outgoing and incoming frames carry a
 * length byte and a CRC16 with preset FFFF, sent high byte first. Broken or unexpected answers
 * raise CommunicationException, while search, segment information, IDB activation and long writes
 * are parsed or split as the asserts state. Replies are queued before each call and consumed in
 * order, one per request.
 */
using System;
using System.Linq;
using Quarevia.SDK.CardReader.Commons.Cryptography.Crc16;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter;
using Xunit;

namespace Quarevia.Tests.Legic4000
{
    public class CommandSetLegic4000Tests
    {
        /// <summary>LEN, the bytes, CRC16 high byte first.</summary>
        private static byte[] Frame(params byte[] body)
        {
            // The length byte counts the body plus the two CRC bytes but not itself; for example,
            // a two-byte body gives 04.
            var frame = new byte[] { (byte)(body.Length + 2) }.Concat(body).ToArray();
            var crc = Crc16.ComputeCrc16(frame, 0, frame.Length, 0xFFFF);
            // ComputeCrc16 returns the low byte first, so the swap puts the high byte first as
            // these frames need.
            return frame.Concat(new[] { crc[1], crc[0] }).ToArray();
        }

        private static CommandSetLegic4000 Reader(ScriptedPort port, params byte[][] replies)
        {
            // Replies are queued before the command set starts, one for each command the test
            // sends.
            foreach (var reply in replies) port.Replies.Enqueue(reply);
            var reader = new CommandSetLegic4000();
            reader.Init(port);
            port.Open();
            return reader;
        }

        [Fact]
        public void ApplState_SendsLengthAndCrcHighByteFirst_AndReadsTheState()
        {
            var port = new ScriptedPort();
            ApplState state;
            Assert.True(Reader(port, new byte[] { 0x05, 0x00, 0x00, 0x01, 0x7C, 0xFF }).ApplState(SubCmd.Idle, out state));
            // 04 covers two body bytes and two CRC bytes; the reply's 05 likewise covers three
            // body bytes and two CRC bytes.
            Assert.Equal(new byte[] { 0x04, 0x00, 0x02, 0x79, 0x40 }, port.Written.Single());
            Assert.Equal(ApplState.Idle, state);
        }

        [Theory]
        [InlineData("050000017CFE")] // CRC wrong
        [InlineData("040000017CFF")] // length byte does not match the frame
        [InlineData("")] // no answer
        public void ApplState_RejectsBrokenFrames(string reply)
        {
            // An empty hex string queues a zero-length reply, which is refused just like a bad CRC
            // or a wrong length byte.
            Assert.Throws<CommunicationException>(() => Reader(new ScriptedPort(), Convert.FromHexString(reply)).ApplState(SubCmd.Idle, out _));
        }

        [Theory]
        [InlineData("170001")] // echo of another command
        [InlineData("000101")] // general error
        [InlineData("0000")] // too short
        public void ApplState_RejectsWrongAnswers(string body)
        {
            // Frame builds a correct length byte and CRC, so only the body content can cause these
            // rejections.
            Assert.Throws<CommunicationException>(() => Reader(new ScriptedPort(), Frame(Convert.FromHexString(body))).ApplState(SubCmd.Idle, out _));
        }

        [Fact]
        public void SearchTxp2_ParsesSeveralTransponders()
        {
            // Each transponder follows a two-byte length, 0x0014 = 20 bytes and 0x000B = 11 bytes.
            // Its fields give the UID, then SAK with ATQA, then ATS. The second transponder has no
            // ATS field, so Ats stays null.
            var reply = Frame(Convert.FromHexString(
                "1700" + "0014" + "01070411223344556602032003440304757781" + "02" + "000B" + "0104A1B2C3D40203080004"));
            var list = Reader(new ScriptedPort(), reply).SearchTxp2(RfStd.Iso14443A);

            Assert.Equal(2, list.Count);
            var desfire = (Txp2Data)list[0];
            var classic = (Txp2Data)list[1];
            Assert.Equal(Convert.FromHexString("04112233445566"), desfire.Uid);
            Assert.Equal(0x20, desfire.Sak);
            Assert.Equal(0x0344, desfire.Atqa);
            Assert.Equal(Convert.FromHexString("75778102"), desfire.Ats);
            Assert.Equal(RfStd.Iso14443A, desfire.RfStd);
            Assert.Equal(Convert.FromHexString("A1B2C3D4"), classic.Uid);
            Assert.Equal(0x08, classic.Sak);
            Assert.Equal(0x0004, classic.Atqa);
            Assert.Null(classic.Ats);
        }

        [Fact]
        public void SearchTxp2_NoTransponder_GivesAnEmptyList()
        {
            var list = Reader(new ScriptedPort(), new byte[] { 0x06, 0x17, 0x00, 0x00, 0xFF, 0x90, 0xE8 }).SearchTxp2(RfStd.LegicRfStandard);
            Assert.Equal(0, list.Count);
        }

        [Theory]
        [InlineData(RfStd.Iso14443A, 5, "112233", 32, 5)] // advant: stamp and data apart
        [InlineData(RfStd.LegicRfStandard, 5, "112233", 29, 2)] // prime: stamp counted in data length and protection
        [InlineData(RfStd.LegicRfStandard, 2, "1122", 30, 0)] // prime: the stamp is the protected part only
        public void GetInfo_ParsesSegmentInformation(RfStd rf, int wrp, string stamp, int dataLength, int expectedWrp)
        {
            // The answer always carries stamp 112233, data length 0x20 and protection wrp. For
            // prime, the stamp is cut to at most wrp bytes, and data length and protection both
            // lose that stamp length. So wrp 5 gives 3 bytes, 32 - 3 = 29 and 5 - 3 = 2, while wrp
            // 2 gives 2 bytes, 30 and 0.
            var info = Frame(Convert.FromHexString("1400" + "00" + "02" + "13" + "0001400003112233" + "0000" + "0102" + "00" + wrp.ToString("X2") + "00" + "0020" + "0028"));
            // The first reply answers SearchTxp2, whose RF standard decides how GetInfo reads the
            // same segment answer.
            var reader = Reader(new ScriptedPort(), new byte[] { 0x06, 0x17, 0x00, 0x00, 0xFF, 0x90, 0xE8 }, info);
            reader.SearchTxp2(rf);

            InfoTag tag;
            Assert.True(reader.GetInfo(InfoParameter.SegmentInfo, 0, out tag));
            var segment = Assert.IsType<InfoTag2>(tag);
            Assert.Equal(SegType.DataSegment, segment.SegmentType);
            Assert.Equal(Convert.FromHexString(stamp), segment.Stamp);
            Assert.Equal(stamp.Length / 2, segment.OrganizationLevel);
            Assert.Equal(dataLength, segment.DataLength);
            Assert.Equal(expectedWrp, segment.WriteReadProtection);
            Assert.Equal(2, segment.WriteReadConditional);
            Assert.True(segment.OrganizationLevelEnable);
            Assert.Equal(0x28, segment.SegmentLength);
        }

        [Fact]
        public void GetInfo_NoMoreSegment_ReturnsFalse()
        {
            InfoTag tag;
            // This three-byte answer to the request for segment 3 makes GetInfo return false
            // instead of throwing.
            Assert.False(Reader(new ScriptedPort(), Frame(0x14, 0x01, 0x00)).GetInfo(InfoParameter.SegmentInfo, 3, out tag));
        }

        [Fact]
        public void GetIdbActivationByte_WrongParameterValue_IsNoMifareSupport()
        {
            bool mifare;
            // The call itself succeeds, even though the answer means no MIFARE support.
            Assert.True(Reader(new ScriptedPort(), Frame(0x0A, 0x03)).GetIdbActivationByte(out mifare));
            Assert.False(mifare);
        }

        // Data longer than a frame holds goes in several frames, each at its address
        [Fact]
        public void Write_LongerThanAFrame_IsSentInFrames()
        {
            var port = new ScriptedPort();
            var data = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            // 300 bytes take two frames, so two acknowledgements are queued.
            Assert.True(Reader(port, Frame(0x04, 0x00), Frame(0x04, 0x00)).Write(0x10, data));
            Assert.All(port.Written, frame => Assert.Equal(frame.Length, frame[0] + 1));
            // Byte 4 of each frame gives its data count and the data start at byte 5; joined in
            // order, the frames must give back all 300 bytes.
            Assert.Equal(data, port.Written.SelectMany(frame => frame.Skip(5).Take(frame[4])));
            // Bytes 2 and 3 of the second frame, high byte first, give address 0x10 + 249, so the
            // first frame held 249 bytes and the second the other 51.
            Assert.Equal(0x10 + 249, (port.Written[1][2] << 8) + port.Written[1][3]);
        }
    }
}
