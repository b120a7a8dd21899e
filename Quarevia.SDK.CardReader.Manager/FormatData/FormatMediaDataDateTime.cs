/*
 * Converts between DateTime values and their byte form on a card. A format string of field letters
 * drives the conversion: D is day, M month, Y year, H hour, m minute and s second. The base is
 * either Text or Binary. GetDateTime walks the format and reads each field through GetSimpleValue
 * or GetDoubleValue, which advance a shared cursor through the bytes. GetArray walks the format
 * the same way and writes each field through FillDateTimeArray. A run of repeated letters counts
 * as one field, and any other format character acts as a separator.
 */
using Quarevia.SDK.CardReader.Manager.FormatData;
using System;
using System.Text;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    public static class FormatMediaDataDateTime
    {
        private const string NumberChar = "0123456789";

        /// <exception cref="ArgumentException"><paramref name="baseDateTime" /> is not valid.</exception>
        /// <exception cref="FormatException">The <paramref name="value" /> parameter cannot be parsed</exception>
        public static object GetDateTime(byte[] value,ManagerFormatDateTime formatData,ManagerFormatDataReturnedType type)
        {
            // Fields absent from the format stay 0. A missing D, M or Y therefore makes the
            // DateTime constructor throw, which surfaces as FormatException.
            var day = (byte)0;
            var month = (byte)0;
            var year = 0;
            var hours = (byte)0;
            var minutes = (byte)0;
            var seconds = (byte)0;
            var inChar = '\0';


            if(value == null)
                throw new FormatException();

            // Empty input means no stored date, so it yields null rather than an exception.
            if (value.Length == 0)
                return null;

            // Read cursor shared by every field reader; each one moves it past the bytes it
            // consumed.
            var cntValueBinary = 0;            

            try
            {
                foreach (var formatChar in formatData.Format)
                {
                    // Only the first letter of a run reads a field, so "YYYY" reads one year, not
                    // four. Example, Text base, format "DD/MM/YYYY" and bytes "25/12/2023": D
                    // reads 25, '/' matches no case and reads nothing, M reads 12 and Y reads
                    // 2023, giving 2023-12-25 00:00:00.
                    if (inChar != formatChar)
                    {
                        // A cursor past the end means an earlier text field ran to the last byte,
                        // so nothing is left for this field.
                        if (cntValueBinary > value.Length) throw new FormatException();

                        switch (formatChar)
                        {
                            case 'D':
                                day = GetSimpleValue(value, formatData.Base, ref cntValueBinary);
                                break;
                            case 'M':
                                month = GetSimpleValue(value, formatData.Base, ref cntValueBinary);
                                break;
                            case 'Y':
                                year = GetDoubleValue(value, formatData.Base, ref cntValueBinary);
                                break;
                            case 'H':
                                hours = GetSimpleValue(value, formatData.Base, ref cntValueBinary);
                                break;
                            case 'm':
                                minutes = GetSimpleValue(value, formatData.Base, ref cntValueBinary);
                                break;
                            case 's':
                                seconds = GetSimpleValue(value, formatData.Base, ref cntValueBinary);
                                break;
                        }
                        inChar = formatChar;
                    }
                }
                return new DateTime(year, month, day, hours, minutes, seconds);
            }
            catch (Exception e) when (e is ArgumentOutOfRangeException || e is IndexOutOfRangeException)
            {
                throw new FormatException("dateTime");
            }
        }

        /// <exception cref="ArgumentException"><paramref name="baseDateTime" /> is not valid.</exception>
        /// <exception cref="FormatException">The <paramref name="value" /> parameter cannot be parsed</exception>
        private static byte GetSimpleValue(byte[] value, ManagerBaseDateTime baseDateTime, ref int cntValueBinary)
        {
            // Binary base takes one byte per field. Text base parses a decimal number and narrows
            // it to a byte.
            switch (baseDateTime)
            {
                case ManagerBaseDateTime.Text:
                    return (byte)GetTextValue(value, ref cntValueBinary);
                case ManagerBaseDateTime.Binary:
                    return value[cntValueBinary++];
            }
            throw new ArgumentException("Base");
        }

        /// <exception cref="FormatException">The <paramref name="value" /> parameter cannot be parsed</exception>
        private static int GetTextValue(byte[] value, ref int cntValueBinary)
        {
            var strValue = string.Empty;

            // Scans from the cursor. Non-digit bytes before the first digit are skipped, digits
            // are collected, and the first non-digit after them ends the number; the cursor then
            // moves past that terminating byte, so a one-byte separator in the data is consumed
            // together with the number.
            for (var i = cntValueBinary; i < value.Length; i++)
            {
                if (NumberChar.IndexOf((char)value[i]) > -1)
                {
                    strValue += ((char)value[i]).ToString();
                    continue;
                }
                if (strValue != string.Empty)
                {
                    cntValueBinary = i + 1;
                    return Convert.ToInt32(strValue);
                }
            }
            if (strValue != string.Empty)
            {
                // The number ran to the end of the data. Setting the cursor one past the length
                // makes the check in GetDateTime reject any later field.
                cntValueBinary = value.Length + 1;
                return Convert.ToInt32(strValue);
            }
            throw new FormatException();
        }

        /// <exception cref="ArgumentException"><paramref name="baseDateTime" /> is not valid.</exception>
        /// <exception cref="FormatException">The <paramref name="value" /> parameter cannot be parsed</exception>
        private static int GetDoubleValue(byte[] value, ManagerBaseDateTime baseDateTime, ref int cntValueBinary)
        {
            switch (baseDateTime)
            {
                case ManagerBaseDateTime.Text:
                    return GetTextValue(value, ref cntValueBinary);
                case ManagerBaseDateTime.Binary:
                    // A binary year takes two bytes, high byte first: 0x07, 0xE7 gives 7*256 + 231
                    // = 2023.
                    var tmp = 0;
                    tmp += value[cntValueBinary] << 8;
                    tmp += value[cntValueBinary + 1];
                    cntValueBinary += 2;
                    return tmp;
            }
            throw new ArgumentException("Base");
        }

        /// <exception cref="ArgumentException">The specified <paramref name="format" /> is not supported.</exception>
        /// <exception cref="FormatException">The <paramref name="value" /> cannot be parsed</exception>
        public static byte[] GetArray(object value,ManagerFormatDateTime format,int length)
       {
            if (!(value is DateTime)) throw new FormatException();

            // The output has a fixed size. Bytes that no field fills stay 0, and writing beyond
            // length throws IndexOutOfRangeException.
            var datetimeArray = new byte[length];

            var currentChar = '\0';
            // Length of the current run of identical format letters. Text base uses it as the
            // zero-padding width.
            var numChar = 1;
            var itx = 0;
            // The trailing NUL sentinel differs from every format letter, so the last run is
            // flushed when the loop reaches it.
            var strFormat = format.Format + "\0";

            for(var i = 0; i < strFormat.Length; i++)
                if (currentChar != strFormat[i])
                {
                    // A run is written only when the letter changes, so currentChar holds the
                    // previous run and numChar its length; the initial NUL case writes nothing.
                    // Example, Text base, "DD/MM/YYYY" and 2023-12-05: the loop writes "05", '/',
                    // "12", '/', "2023".
                    switch (currentChar)
                    {
                        case 'D':
                            FillDateTimeArray(datetimeArray, format.Base, ref itx, ref numChar, ((DateTime)value).Day);
                            break;
                        case 'M':
                            FillDateTimeArray(datetimeArray, format.Base, ref itx, ref numChar, ((DateTime)value).Month);
                            break;
                        case 'Y':
                            FillDateTimeArray(datetimeArray, format.Base, ref itx, ref numChar, ((DateTime)value).Year);
                            break;
                        case 'H':
                            FillDateTimeArray(datetimeArray, format.Base, ref itx, ref numChar, ((DateTime)value).Hour);
                            break;
                        case 'm':
                            FillDateTimeArray(datetimeArray, format.Base, ref itx, ref numChar, ((DateTime)value).Minute);
                            break;
                        case 's':
                            FillDateTimeArray(datetimeArray, format.Base, ref itx, ref numChar, ((DateTime)value).Second);
                            break;
                        case '\0':
                            break;
                        default:
                            // Separators are written as their character in Text base and left out
                            // in Binary base.
                            if (format.Base == ManagerBaseDateTime.Text)
                                datetimeArray[itx++] = (byte)currentChar;
                            break;
                    }
                    currentChar = strFormat[i];
                }
                else
                    numChar++;

            return datetimeArray;
       }

        /// <exception cref="ArgumentException"><paramref name="baseDateTime" /> is not valid.</exception>
        private static void FillDateTimeArray(byte[] datetimeArray, ManagerBaseDateTime baseDateTime, ref int posDateTimeArray,
            ref int numChar, int value)
        {
            switch (baseDateTime)
            {
                case ManagerBaseDateTime.Text:
                {
                    // Pads with leading zeros up to the run length. Longer values are written in
                    // full, so 2023 under "YY" still writes four digits.
                    var tmpvalue = value.ToString();
                    while (tmpvalue.Length < numChar)
                        tmpvalue = "0" + tmpvalue;
                    foreach (var digit in tmpvalue)
                    {
                        datetimeArray[posDateTimeArray] = (byte)digit;
                        posDateTimeArray++;
                    }
                    numChar = 1;
                }
                    break;
                case ManagerBaseDateTime.Binary:
                    // Only a year can exceed 255. Such a value takes two bytes, high byte first,
                    // while every other field takes one byte.
                    if (value > 255)
                    {
                        datetimeArray[posDateTimeArray] = (byte)((value >> 8) & 0xFF);
                        datetimeArray[posDateTimeArray + 1] = (byte)(value & 0xFF);
                        posDateTimeArray += 2;
                    }
                    else
                    {
                        datetimeArray[posDateTimeArray] = (byte)(value & 0xFF);
                        posDateTimeArray++;
                    }
                    numChar = 1;
                    break;
                default:
                    throw new ArgumentException("Base");
            }
        }
    }
}
