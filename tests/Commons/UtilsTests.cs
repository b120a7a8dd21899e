/*
 * Covers the text parser for TXP data segment structures and ParameterList, whose keys ignore case
 * and whose missing keys raise ConfigurationException.
 */
using System.Text;
using Quarevia.SDK.CardReader.Commons.Structure.Parser;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Xunit;

namespace Quarevia.Tests.Commons
{
    public class UtilsTests
    {
        [Fact]
        public void TxpDataSegmentListParser_ReadsDataSegments()
        {
            // Lines are joined with CRLF. The S0000 lines give the stamp and the A lines under
            // S_DATA1 give the data, each from the ninth field. S_INFO2 has type ADMIN and yields
            // no segment, so one segment results.
            var structure = string.Join("\r\n",
                "[S_INFO1]", "S_TYPE=DATA", "S_DATA_LEN=3", "S_NUM=1", "S_OL=2", "S_CRYPT=0", "S_WRC=4", "S_RD=1", "S_DATA_WRP=3",
                "S0000=0|0|0|0|0|0|0|0|0x5A|0", "S0001=0|0|0|0|0|0|0|0|0x01",
                "[S_INFO2]", "S_TYPE=ADMIN",
                "[S_DATA1]", "A0000=0|0|0|0|0|0|0|0|0x12", "A0001=0|0|0|0|0|0|0|0|0xut", "A0002=0|0|0|0|0|0|0|0|0xFF");

            var segments = new TxpDataSegmentListParser().Parse(Encoding.UTF8.GetBytes(structure));

            Assert.Equal(1, segments.Count);
            var segment = segments[0];
            Assert.Equal(0x40, segment.Type);
            Assert.Equal(new object[] { (short)3, (byte)1, (byte)2, (byte)4, (byte)1, (byte)3 },
                new object[] { segment.DataLength, segment.SegmentNumber, segment.OrganisationLevel, segment.WriteCondition, segment.ReadDisable, segment.DataWriteProtection });
            Assert.Equal(new byte[] { 0x5A, 0x01 }, segment.Stamp);
            // The middle value 0xut is not valid hex, and the test expects it to become 0x00
            // instead of failing the parse.
            Assert.Equal(new byte[] { 0x12, 0x00, 0xFF }, segment.Data);
        }

        [Theory]
        [InlineData("SEGMENT")]
        public void ParameterList_KeysIgnoreCase(string key)
        {
            var parameters = new ParameterList();
            parameters.Add("Segment", "1");
            // Setting through SEGMENT replaces the value stored under Segment instead of adding a
            // second entry, and removing by SEGMENT leaves the list empty.
            parameters[key] = "2";
            Assert.True(parameters.Contains(key));
            Assert.Equal("2", parameters["Segment"]);
            parameters.Remove(key);
            Assert.Equal(0, parameters.Count);
        }

        [Fact]
        public void ParameterList_MissingKeyIsAConfigurationError()
        {
            var parameters = new ParameterList();
            parameters.Add("Segment", "1");
            Assert.False(parameters.Contains("Stamp"));
            Assert.Throws<ConfigurationException>(() => parameters["Stamp"]);
            // The setter throws as well, so an assignment never adds a new key.
            Assert.Throws<ConfigurationException>(() => parameters["Stamp"] = "01");
        }
    }
}
