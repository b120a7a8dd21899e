/*
 * Converts between application values and the raw bytes of a media field by dispatching on the
 * format's media type to the number, text or date/time helper. Writing takes the field's byte
 * length, and reading passes the format's returned value type to the helper.
 */
using System;

namespace Quarevia.SDK.CardReader.Manager.FormatData.Wrapper
{
    /// <summary>
    /// Converts a value to the bytes of the media and back, following its format.
    /// </summary>
    internal static class FormatDataWrapper
    {
        /// <exception cref="FormatException">The <paramref name="value" /> cannot be formatted in <paramref name="length" /> bytes.</exception>
        public static byte[] Convert(object value, ManagerFormatData format, int length)
        {
            // Any IndexOutOfRangeException from a helper becomes a FormatException that names the
            // length, for example "Value does not fit in 4 bytes" when length is 4. Other
            // exceptions pass through unchanged.
            try
            {
                switch (format.FormatMediaType)
                {
                    case ManagerFormatDataMediaType.Number:
                        return FormatMediaDataNumber.GetArray(value, format.ParameterNumber, length);
                    case ManagerFormatDataMediaType.Text:
                        return FormatMediaDataText.GetArray(value, format.ParameterText, length);
                    case ManagerFormatDataMediaType.DateTime:
                        return FormatMediaDataDateTime.GetArray(value, format.ParameterDateTime, length);
                    default:
                        // The handler below does not catch this ArgumentException, so it reaches
                        // the caller as thrown.
                        throw new ArgumentException("FormatMediaType");
                }
            }
            catch (IndexOutOfRangeException)
            {
                throw new FormatException("Value does not fit in " + length + " bytes");
            }
        }

        /// <exception cref="FormatException">The <paramref name="value" /> cannot be parsed.</exception>
        public static object Convert(byte[] value, ManagerFormatData format)
        {
            // Unlike writing, reading wraps no exception, so whatever a helper throws reaches the
            // caller directly.
            switch (format.FormatMediaType)
            {
                case ManagerFormatDataMediaType.Number:
                    return FormatMediaDataNumber.GetNumber(value, format.ParameterNumber, format.ReturnedValueType);
                case ManagerFormatDataMediaType.Text:
                    return FormatMediaDataText.GetText(value, format.ParameterText, format.ReturnedValueType);
                case ManagerFormatDataMediaType.DateTime:
                    return FormatMediaDataDateTime.GetDateTime(value, format.ParameterDateTime, format.ReturnedValueType);
                default:
                    throw new ArgumentException("FormatMediaType");
            }
        }
    }
}
