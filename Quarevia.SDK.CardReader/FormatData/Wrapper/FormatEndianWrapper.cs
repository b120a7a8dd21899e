namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using System;
    using Manager.FormatData;

    /// <summary>
    /// Format endian wrapper.
    /// </summary>
    internal static class FormatEndianWrapper
    {
        /// <summary>
        /// Convert and check ManagerFormatEndian in FormatEndian.
        /// </summary>
        /// <param name="formatEndian">Input ManagerFormatEndian.</param>
        /// <returns>FormatEndian.</returns>
        /// <exception cref="ArgumentException">ManagerFormatEndian is not wrapped.</exception>
        public static FormatEndian Convert(ManagerFormatEndian formatEndian)
        {
            // Explicit name-to-name mapping, so the numeric values of the two enums do not need to
            // match.
            switch (formatEndian)
            {
                case ManagerFormatEndian.Big:
                    return FormatEndian.Big;

                case ManagerFormatEndian.Little:
                    return FormatEndian.Little;

                // Anything other than Big or Little throws instead of defaulting to one byte
                // order.
                default:
                    throw new ArgumentException("FormatEndian N°" + (int)formatEndian + " is not valid");
            }
        }

        /// <summary>
        /// Convert and check FormatEndian in ManagerFormatEndian.
        /// </summary>
        /// <param name="formatEndian">Input FormatEndian.</param>
        /// <returns>ManagerFormatEndian.</returns>
        /// <exception cref="ArgumentException">FormatEndian is not wrapped.</exception>
        public static ManagerFormatEndian Convert(FormatEndian formatEndian)
        {
            switch (formatEndian)
            {
                case FormatEndian.Big:
                    return ManagerFormatEndian.Big;

                case FormatEndian.Little:
                    return ManagerFormatEndian.Little;

                // Reverse direction. Keep its cases identical to the method above.
                default:
                    throw new ArgumentException("FormatEndian N°" + (int)formatEndian + " is not valid");
            }
        }
    }
}
