using System;
using Quarevia.SDK.CardReader.Manager.FormatData;
using Xunit;

namespace Quarevia.Tests.Manager
{
    public class FormatMediaDataTests
    {
        [Theory]
        [InlineData(ManagerBaseNumber.Hexadecimal, ManagerFormatEndian.Big, 0x1234, "1234")]
        [InlineData(ManagerBaseNumber.Hexadecimal, ManagerFormatEndian.Little, 0x1234, "3412")]
        [InlineData(ManagerBaseNumber.Bcd, ManagerFormatEndian.Big, 1234, "1234")]
        [InlineData(ManagerBaseNumber.Bcd, ManagerFormatEndian.Little, 1234, "3412")]
        public void Number_IsWrittenAndReadInItsBaseAndEndian(ManagerBaseNumber numberBase, ManagerFormatEndian endian, int value, string bytes)
        {
            var format = new ManagerFormatNumber(numberBase, endian, ManagerBaseNumber.Bcd);

            var array = FormatMediaDataNumber.GetArray(value, format, 2);

            Assert.Equal(bytes, Convert.ToHexString(array));
            Assert.Equal(value, FormatMediaDataNumber.GetNumber(array, format, ManagerFormatDataReturnedType.Number));
        }

        [Theory]
        [InlineData("ABC", "41424300")]
        [InlineData("Zürich", "5AC3BC726963680000")]
        public void Text_IsWrittenAndReadAsUtf8(string value, string bytes)
        {
            var format = new ManagerFormatText(ManagerTextCharset.Utf8, ManagerBaseNumber.Bcd);

            var array = FormatMediaDataText.GetArray(value, format, bytes.Length / 2);

            Assert.Equal(bytes, Convert.ToHexString(array));
            Assert.Equal(value, FormatMediaDataText.GetText(array, format, ManagerFormatDataReturnedType.Text));
        }

        [Theory]
        [InlineData(ManagerBaseDateTime.Text, "DD.MM.YYYY HH:mm", "31302E31322E323032362030383A3330")]
        [InlineData(ManagerBaseDateTime.Binary, "DDMMYYYYHHmm", "0A0C07EA081E")]
        public void DateTime_IsWrittenAndReadInItsBase(ManagerBaseDateTime dateTimeBase, string pattern, string bytes)
        {
            var format = new ManagerFormatDateTime(dateTimeBase, pattern);
            var value = new DateTime(2026, 12, 10, 8, 30, 0);

            var array = FormatMediaDataDateTime.GetArray(value, format, bytes.Length / 2);

            Assert.Equal(bytes, Convert.ToHexString(array));
            Assert.Equal(value, FormatMediaDataDateTime.GetDateTime(array, format, ManagerFormatDataReturnedType.DateTime));
        }

        [Fact]
        public void ValueLongerThanItsLength_IsRefused()
        {
            Assert.Throws<IndexOutOfRangeException>(() => FormatMediaDataNumber.GetArray(0x123456, new ManagerFormatNumber(ManagerBaseNumber.Hexadecimal, ManagerFormatEndian.Big, ManagerBaseNumber.Bcd), 2));
            Assert.Throws<FormatException>(() => FormatMediaDataText.GetArray("ABCDE", new ManagerFormatText(ManagerTextCharset.Utf8, ManagerBaseNumber.Bcd), 4));
        }
    }
}
