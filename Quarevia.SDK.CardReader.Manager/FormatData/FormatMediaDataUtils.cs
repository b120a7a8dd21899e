using System;
using System.Globalization;

namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    /// <summary>
    /// Conversions shared by the FormatMediaData classes.
    /// </summary>
    public static class FormatMediaDataUtils
    {
        /// <exception cref="FormatException">The <paramref name="value" /> is not a positive number.</exception>
        public static ulong ConvertToUInt64(object value)
        {
            // Both conversion failures are rethrown as FormatException, so callers only need to
            // handle that one exception type.
            try
            {
                // Strings are parsed with the invariant culture. A negative value or one above
                // ulong.MaxValue gives OverflowException, and an object with no conversion gives
                // InvalidCastException.
                return Convert.ToUInt64(value, CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                throw new FormatException("Value is not a number");
            }
            catch (OverflowException)
            {
                throw new FormatException("Value is out of range");
            }
        }

        /// <exception cref="FormatException">The <paramref name="value" /> is not a hexadecimal number.</exception>
        public static ulong ParseUInt64Hex(string value)
        {
            try
            {
                // HexNumber accepts hex digits only, with no 0x prefix; for example "FF" gives
                // 255.
                return ulong.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                throw new FormatException("Value is out of range");
            }
        }
    }
}
