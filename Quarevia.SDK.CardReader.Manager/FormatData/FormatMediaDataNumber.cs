/*
 * Converts numbers between their byte form on a card and .NET values, as set by a
 * ManagerFormatNumber. GetNumber first puts the bytes in most-significant-first order through
 * ApplyEndian. It then builds an int, a value from ConvertNumber.ToDecimal, or text, depending on
 * the requested type and base. The GetArray overloads go the other way: they turn the value into a
 * digit string, left-pad it to two characters per output byte, convert it through
 * ConvertString.HexToByteArray and apply the endian order.
 */
using System;
using Quarevia.SDK.CardReader.Manager.FormatData;
using Quarevia.SDK.CardReader.Manager.Utils;
using Quarevia.SDK.CardReader.Commons.Utils;

namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    public static class FormatMediaDataNumber
    {
        public static object GetNumber(byte[] value, ManagerFormatNumber formatNumber, ManagerFormatDataReturnedType type)
        {
            if (value == null)
                // ReSharper disable once NotResolvedInText
                throw new FormatException("Input value is null");

            // Empty input yields a default of the requested type. Any other requested type falls
            // through to the conversions below.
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

            // Little-endian data is reversed here so that every branch below reads the most
            // significant byte first.
            var applyEndian = ApplyEndian(value, formatNumber.Endian);

            switch (type)
            {
                case ManagerFormatDataReturnedType.Number:
                    switch (formatNumber.Base)
                    {
                        case ManagerBaseNumber.Hexadecimal:
                            // An int holds at most four bytes.
                            if (applyEndian.Length > 4)
                                throw new FormatException();

                            var tmpLenNbr = 0;
                            // Example: bytes 0x01, 0x02 give (1 << 8) + 2 = 258. The same bytes in
                            // Little order are reversed first and give 2*256 + 1 = 513.
                            for (var i = 0; i < applyEndian.Length; i++)
                            {
                                tmpLenNbr = tmpLenNbr << 8;
                                tmpLenNbr += applyEndian[i];
                            }
                            return tmpLenNbr;
                        case ManagerBaseNumber.Bcd:
                            // The text from ConvertString.ByteArrayToHex is parsed as a decimal
                            // integer. Any exception on the way becomes FormatException.
                            try
                            {
                                return Convert.ToInt32(
                                    ConvertString.ByteArrayToHex(ApplyEndian(value, formatNumber.Endian)));
                            }
                            catch (Exception)
                            {
                                throw new FormatException();
                            }
                        default:
                            throw new ArgumentException("Base");
                    }
                // Assembles the bytes the same way as the Number case, then passes the int, or the
                // BCD text, to ConvertNumber.ToDecimal.
                case ManagerFormatDataReturnedType.Float:
                    switch (formatNumber.Base)
                    {
                        case ManagerBaseNumber.Hexadecimal:
                            if (applyEndian.Length > 4)
                                throw new FormatException();

                            var tmpDecNbr = 0;
                            for (var i = 0; i < applyEndian.Length; i++)
                            {
                                tmpDecNbr = tmpDecNbr << 8;
                                tmpDecNbr += applyEndian[i];
                            }
                            return ConvertNumber.ToDecimal(tmpDecNbr);
                        case ManagerBaseNumber.Bcd:
                            try
                            {
                                return
                                    ConvertNumber.ToDecimal(
                                        ConvertString.ByteArrayToHex(ApplyEndian(value, formatNumber.Endian)));
                            }
                            catch (Exception)
                            {
                                throw new FormatException();
                            }
                        default:
                            throw new ArgumentException("Base");
                    }
                // Base and InputBase together pick which ConvertString routine turns the ordered
                // bytes into text.
                case ManagerFormatDataReturnedType.Text:
                    switch (formatNumber.Base)
                    {
                        case ManagerBaseNumber.Hexadecimal:
                            switch (formatNumber.InputBase)
                            {
                                case ManagerBaseNumber.Hexadecimal:
                                    return ConvertString.ByteArrayToHex(ApplyEndian(value, formatNumber.Endian));
                                case ManagerBaseNumber.Bcd:
                                    return ConvertString.ByteArrayHexToString(ApplyEndian(value, formatNumber.Endian));
                                default:
                                    throw new ArgumentException("InputBase");
                            }
                        case ManagerBaseNumber.Bcd:
                            switch (formatNumber.InputBase)
                            {
                                case ManagerBaseNumber.Hexadecimal:
                                    return ConvertString.ByteArrayBcdToStringHex(ApplyEndian(value, formatNumber.Endian));
                                case ManagerBaseNumber.Bcd:
                                    return ConvertString.ByteArrayToHex(ApplyEndian(value, formatNumber.Endian));
                                default:
                                    throw new ArgumentException("InputBase");
                            }
                        default:
                            throw new ArgumentException("Base");
                    }
                // Requested types other than Number, Float and Text, such as DateTime, end here.
                default:
                    throw new ArgumentException("InputBase");
            }
        }

        /// <exception cref="ArgumentException"><paramref name="baseNumber" /> is not valid.
        /// -or-
        /// <paramref name="inputBase" /> is not valid.
        /// </exception>
        public static byte[] GetArray(object value, ManagerFormatNumber formatNumber, int length)
        {
            // A null value writes a zero-filled field of the requested length.
            if(value == null)
                return new byte[length];

            String tmpValue;

            ulong tmpNumber;
            if (value is string)
            {
                switch (formatNumber.InputBase)
                {
                    case ManagerBaseNumber.Hexadecimal:
                        if(formatNumber.Base == ManagerBaseNumber.Hexadecimal)
                        {
                            // A hex string bound for a Hexadecimal field is copied digit for digit
                            // without numeric parsing. More than two digits per byte is rejected.
                            if(((string) value).Length > length * 2)
                                throw new IndexOutOfRangeException();
                            return ApplyStringToArray(length, (string) value, formatNumber.Endian);
                        }
                        tmpNumber = FormatMediaDataUtils.ParseUInt64Hex((string)value);
                        break;
                    case ManagerBaseNumber.Bcd:
                        // Bcd input is read as a decimal string.
                        tmpNumber = Convert.ToUInt64((string)value);
                        break;
                    default:
                        throw new ArgumentException("InputBase");
                }   
            }
            else
                tmpNumber = FormatMediaDataUtils.ConvertToUInt64(value);

            switch (formatNumber.Base)
            {
                case ManagerBaseNumber.Hexadecimal:
                    // "X2" gives uppercase hex of at least two digits. For example, 258 becomes
                    // "102", is padded to "000102" for length 3 and is written as 0x00, 0x01,
                    // 0x02.
                    tmpValue = tmpNumber.ToString("X2");
                    break;
                case ManagerBaseNumber.Bcd:
                    // The decimal digits are later read as hex pairs. For example, 1234 with
                    // length 3 becomes "001234" and the bytes 0x00, 0x12, 0x34, or 0x34, 0x12,
                    // 0x00 in Little order.
                    tmpValue = tmpNumber.ToString();
                    break;
                default:
                    throw new ArgumentException("Base");
            }
           
            var valToReturn = ApplyStringToArray(length, tmpValue, formatNumber.Endian);

            // Padding never shortens the string, so a value with more digits than the field holds
            // cannot be trimmed to fit. It is rejected here when the resulting array length
            // differs from length.
            if(valToReturn.Length != length)
                throw new IndexOutOfRangeException();

            return valToReturn;
       }

        private static byte[] ApplyStringToArray(int length,string value,ManagerFormatEndian endian)
        {
            // Left-pads to two hex characters per byte. Strings that are already longer are left
            // as they are.
            while (value.Length < length*2)
                value = "0" + value;

            return ApplyEndian(ConvertString.HexToByteArray(value), endian);
        }

        /// <summary>
        /// Performs the same conversion as the non-string path of the object overload. The
        /// difference is that the string always goes through FormatMediaDataUtils.ConvertToUInt64
        /// and InputBase plays no part.
        /// </summary>
        public static byte[] GetArray(string value, int length, ManagerBaseNumber baseNumber, ManagerFormatEndian endian)
        {
            var number = FormatMediaDataUtils.ConvertToUInt64(value);

            string strValue;

            switch (baseNumber)
            {
                case ManagerBaseNumber.Hexadecimal:
                    strValue = number.ToString("X2");
                    break;
                case ManagerBaseNumber.Bcd:
                    strValue = number.ToString();
                    break;
                default:
                    throw new ArgumentException("Base");
            }
            while (strValue.Length < (length * 2))
                strValue = "0" + strValue;

            var bytes = ApplyEndian(ConvertString.HexToByteArray(strValue), endian);

            if (bytes.Length != length)
                throw new IndexOutOfRangeException();

            return bytes;
        }

        /// <exception cref="ArgumentException"><paramref name="endian" /> is not valid.</exception>
        private static byte[] ApplyEndian(byte[] value, ManagerFormatEndian endian)
        {
            switch (endian)
            {
                // Big order returns the same array instance, not a copy, so the caller shares it
                // with the input.
                case ManagerFormatEndian.Big:
                    return value;
                case ManagerFormatEndian.Little:
                    // Little order builds a reversed copy and leaves the input unchanged.
                    var newValue = new byte[value.Length];
                    for (var i = 0; i < value.Length; i++)
                        newValue[i] = value[value.Length - 1 - i];
                    return newValue;
                default:
                    throw new ArgumentException("Endian");
            }
        }
    }
}
