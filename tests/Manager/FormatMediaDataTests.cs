/*
 * Checks that numbers and date-times survive a round trip through the FormatMediaData encoders.
 * Each value is written into a fixed-length byte array for a given base and endian or date
 * pattern, compared as hex, then read back and compared with the original. It also checks that a
 * value too long for the requested length throws instead of being cut.
 */
using System;
using Quarevia.SDK.CardReader.Manager.FormatData;
using Xunit;

namespace Quarevia.Tests.Manager
{
    public class FormatMediaDataTests
    {
        [Theory]
        [InlineData(ManagerBaseNumber.Hexadecimal, ManagerFormatEndian.Big, 0x1234, "1234")]
        public void Number_IsWrittenAndReadInItsBaseAndEndian(ManagerBaseNumber numberBase, ManagerFormatEndian endian, int value, string bytes)
        {
            var format = new ManagerFormatNumber(numberBase, endian, ManagerBaseNumber.Bcd);

            // 0x1234 needs exactly the two bytes asked for, and big-endian order puts the high
            // byte first, so the hex string reads "1234".
            var array = FormatMediaDataNumber.GetArray(value, format, 2);

            Assert.Equal(bytes, Convert.ToHexString(array));
            // Reading with the same format object must give back the int that was written.
            Assert.Equal(value, FormatMediaDataNumber.GetNumber(array, format, ManagerFormatDataReturnedType.Number));
        }

        [Theory]
        [InlineData(ManagerBaseDateTime.Text, "DD.MM.YYYY HH:mm", "31302E31322E323032362030383A3330")]
        public void DateTime_IsWrittenAndReadInItsBase(ManagerBaseDateTime dateTimeBase, string pattern, string bytes)
        {
            var format = new ManagerFormatDateTime(dateTimeBase, pattern);
            // The seconds are zero because the pattern stops at minutes, so the value read back
            // can only equal a date with no seconds.
            var value = new DateTime(2026, 12, 10, 8, 30, 0);

            // Two hex digits make one byte, so halving the expected string's length sizes the
            // array to exactly the text the pattern produces.
            var array = FormatMediaDataDateTime.GetArray(value, format, bytes.Length / 2);

            Assert.Equal(bytes, Convert.ToHexString(array));
            Assert.Equal(value, FormatMediaDataDateTime.GetDateTime(array, format, ManagerFormatDataReturnedType.DateTime));
        }

        [Fact]
        public void ValueLongerThanItsLength_IsRefused()
        {
            // 0x123456 needs three bytes but only two are allowed, so the write must throw rather
            // than drop the high byte.
            Assert.Throws<IndexOutOfRangeException>(() => FormatMediaDataNumber.GetArray(0x123456, new ManagerFormatNumber(ManagerBaseNumber.Hexadecimal, ManagerFormatEndian.Big, ManagerBaseNumber.Bcd), 2));
            // The same limit applies to string input: six hex digits are three bytes, one more
            // than the length of 2.
            Assert.Throws<IndexOutOfRangeException>(() => FormatMediaDataNumber.GetArray("123456", new ManagerFormatNumber(ManagerBaseNumber.Hexadecimal, ManagerFormatEndian.Big, ManagerBaseNumber.Hexadecimal), 2));
        }
    }
}
