/*
 * Converts text fields between UTF-8 bytes on a card and .NET values. GetText decodes the bytes
 * and strips NUL padding. For numeric types, it then parses the text in the base given by
 * InputBase. GetArray turns the value into a string, writing numbers as hex or decimal digits, and
 * encodes it into a zero-filled buffer of the field length. Only the Utf8 charset is handled; any
 * other charset throws ArgumentException.
 */
using System;
using System.Text;
using Quarevia.SDK.CardReader.Manager.FormatData;
using Quarevia.SDK.CardReader.Manager.Utils;
using Quarevia.SDK.CardReader.Commons.Utils;

namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    public static class FormatMediaDataText
    {
        public static object GetText(byte[] value, ManagerFormatText formatText,ManagerFormatDataReturnedType type)
        {
            if(value == null)
                throw new FormatException();

            // Empty input yields a default of the requested type. Any other requested type falls
            // through to the decoding below.
            if (value.Length == 0)
                switch (type)
                {
                    case ManagerFormatDataReturnedType.DateTime:
                        return new DateTime();
                    case ManagerFormatDataReturnedType.Float:
                        return 0d;
                    case ManagerFormatDataReturnedType.Number:
                        return 0;
                    case ManagerFormatDataReturnedType.Text:
                        return string.Empty;
                }

            switch (formatText.Charset)
            {
                case ManagerTextCharset.Utf8:
                    switch (type)
                    {
                        case ManagerFormatDataReturnedType.Number:
                            // Trim strips NUL characters from both ends, such as the zero bytes
                            // that GetArray leaves after shorter text. The text then goes to
                            // ConvertString.ToInt32FromHex for Hexadecimal input or to
                            // ConvertString.ToInt32 for Bcd input.
                            var numberText = new string(Encoding.UTF8.GetChars(value)).Trim('\0');
                            switch (formatText.InputBase)
                            {
                                case ManagerBaseNumber.Hexadecimal:
                                    return ConvertString.ToInt32FromHex(numberText);
                                case ManagerBaseNumber.Bcd:
                                    return ConvertString.ToInt32(numberText);
                                default:
                                    throw new ArgumentException("InputBase");
                            }
                        case ManagerFormatDataReturnedType.Float:
                            var floatText = new string(Encoding.UTF8.GetChars(value)).Trim('\0');
                            switch (formatText.InputBase)
                            {
                                case ManagerBaseNumber.Hexadecimal:
                                    return ConvertNumber.ToDecimal(ConvertString.ToInt32FromHex(floatText));
                                case ManagerBaseNumber.Bcd:
                                    return ConvertNumber.ToDecimal(ConvertString.ToInt32(floatText));
                                default:
                                    throw new ArgumentException("InputBase");
                            }
                        case ManagerFormatDataReturnedType.Text:
                            return new string(Encoding.UTF8.GetChars(value)).Trim('\0');
                        default:
                            // Text fields cannot be read as DateTime.
                            throw new FormatException("String cannot be convert to a datetime");
                    }
                default:
                    throw new ArgumentException("Charset");
            }
        }

        public static byte[] GetArray(object value, ManagerFormatText format, int length)
        {
            // A null value writes a field of zero bytes.
            if(value == null)
                return new byte[length];

            string val;
            if (value is string)
                val = (string) value;
            else
            {
                switch (format.InputBase)
                {
                    // With Hexadecimal input, 255 becomes "FF" here; with Bcd input it becomes
                    // "255".
                    case ManagerBaseNumber.Hexadecimal:
                        var lval = FormatMediaDataUtils.ConvertToUInt64(value);
                        val = lval.ToString("X2");
                        break;
                    case ManagerBaseNumber.Bcd:
                        var bval = FormatMediaDataUtils.ConvertToUInt64(value);
                        val = bval.ToString();
                        break;
                    default:
                        throw new ArgumentException("InputBase");
                }
            }

            switch (format.Charset)
            {
                case ManagerTextCharset.Utf8:
                    // Length is counted in UTF-8 bytes, not characters. Shorter text leaves
                    // trailing zero bytes. Longer text makes CopyTo throw ArgumentException, which
                    // is rethrown as FormatException.
                    var byteValue = new byte[length];
                    try
                    {
                        Encoding.UTF8.GetBytes(val).CopyTo(byteValue, 0);
                        return byteValue;
                    }
                    catch (ArgumentException)
                    {
                        throw new FormatException("Cannot get data");
                    }
                default:
                    throw new ArgumentException("Charset");
            }
       }
    }
}
