using System;
using System.Globalization;
using System.Numerics;
using System.Text;

namespace Quarevia.SDK.CardReader.Commons.Utils
{
    /// <summary>
    /// Conversions between hexadecimal strings, byte arrays and numbers
    /// </summary>
    public static class ConvertString
    {
        /// <summary>
        /// Convert a byte array to its hexadecimal string (ex: {0x0A, 0xFF} => "0AFF")
        /// </summary>
        /// <param name="value">Byte array</param>
        /// <returns>Hexadecimal string</returns>
        public static string ByteArrayToHex(this byte[] value)
        {
            // Each byte gives exactly two uppercase digits, so {0x0A, 0xFF} becomes four
            // characters.
            var result = new StringBuilder(value.Length * 2);
            for (var i = 0; i < value.Length; i++)
                result.Append(value[i].ToString("X2"));
            return result.ToString();
        }

        /// <summary>
        /// Convert a hexadecimal string to a byte array (ex: "0AFF" => {0x0A, 0xFF})
        /// </summary>
        /// <param name="value">Hexadecimal string</param>
        /// <returns>Byte array</returns>
        public static byte[] HexToByteArray(this string value)
        {
            // An empty string gives an empty array. Non-hex characters throw FormatException from
            // Convert.ToByte.
            if (value.Length % 2 != 0)
                throw new FormatException(value + " isn't a valid hexadecimal string");
            var result = new byte[value.Length / 2];
            for (var i = 0; i < result.Length; i++)
                result[i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            return result;
        }

        /// <summary>
        /// Convert a binary number (big endian) to its decimal string (ex: {0x01, 0x00} => "256")
        /// </summary>
        /// <param name="value">Binary number</param>
        /// <returns>Decimal string</returns>
        public static string ByteArrayHexToString(this byte[] value)
        {
            // The array is one byte longer than the input, which leaves a trailing 0x00 after the
            // reversal. BigInteger reads its top byte's high bit as a sign, so without it {0xFF}
            // would read as -1 instead of 255.
            var littleEndian = new byte[value.Length + 1];
            for (var i = 0; i < value.Length; i++)
                littleEndian[i] = value[value.Length - 1 - i];
            return new BigInteger(littleEndian).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert a BCD number to its hexadecimal string (ex: {0x02, 0x56} => "0100")
        /// </summary>
        /// <param name="value">BCD number</param>
        /// <returns>Hexadecimal string</returns>
        public static string ByteArrayBcdToStringHex(this byte[] value)
        {
            // BCD nibbles are read as decimal digits: {0x02, 0x56} becomes "0256", then 256, then
            // little endian {0x00, 0x01}, then "0100". With NumberStyles.None, a nibble A–F throws
            // FormatException.
            var number = BigInteger.Parse(ByteArrayToHex(value), NumberStyles.None, CultureInfo.InvariantCulture);
            var littleEndian = number.ToByteArray();
            var length = littleEndian.Length;
            // ToByteArray adds a 0x00 sign byte above 0x7F (128 gives {0x80, 0x00}). Trailing
            // zeros are trimmed but one byte is kept, so zero gives "00".
            while (length > 1 && littleEndian[length - 1] == 0)
                length--;
            var result = new byte[length];
            for (var i = 0; i < length; i++)
                result[i] = littleEndian[length - 1 - i];
            return ByteArrayToHex(result);
        }

        /// <summary>
        /// Convert two hexadecimal characters to a byte (ex: "0A" => 0x0A)
        /// </summary>
        public static byte HexStringToByte(this string value)
        {
            return Convert.ToByte(value, 16);
        }

        /// <summary>
        /// Convert a hexadecimal string to a byte (ex: "0A" => 0x0A)
        /// </summary>
        public static byte ToByteFromHex(this string value)
        {
            return Convert.ToByte(value, 16);
        }

        /// <summary>
        /// Convert a byte to its hexadecimal string (ex: 0x0A => "0A")
        /// </summary>
        public static string FromByteToHex(this byte value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// Convert an integer to its hexadecimal string (ex: 10 => "0A")
        /// </summary>
        public static string IntToHex(this int value)
        {
            // X2 is only a minimum width: 256 gives "100" and -1 gives "FFFFFFFF".
            return value.ToString("X2");
        }

        /// <summary>
        /// Convert a decimal string to an integer (ex: "10" => 10)
        /// </summary>
        public static int ToInt32(this string value)
        {
            return Convert.ToInt32(value, 10);
        }

        /// <summary>
        /// Convert a hexadecimal string to an integer (ex: "0100" => 256)
        /// </summary>
        public static int ToInt32FromHex(this string value)
        {
            // In base 16, eight digits with the top bit set come back negative: "FFFFFFFF" gives
            // -1.
            return Convert.ToInt32(value, 16);
        }

        /// <summary>
        /// Convert a hexadecimal string holding the bytes of a little endian integer to an integer (ex: "0001" => 256)
        /// </summary>
        public static int ToInt32FromHexLittleEndian(this string value)
        {
            var bytes = HexToByteArray(value);
            var result = 0;
            // Bytes are folded from last to first: "0001" becomes {0x00, 0x01}, so the result is
            // (0x01 << 8) + 0x00 = 256. Beyond four bytes, the earliest ones shift out of the int.
            for (var i = bytes.Length - 1; i >= 0; i--)
                result = (result << 8) + bytes[i];
            return result;
        }
    }
}
