namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using System;
    using Manager.FormatData;

    /// <summary>
    /// Base number wrapper.
    /// </summary>
    internal static class BaseNumberWrapper
    {
        /// <summary>
        /// Convert and check ManagerBaseNumber in BaseNumber.
        /// </summary>
        /// <param name="baseNumber">Input ManagerBaseNumber.</param>
        /// <returns>BaseNumber.</returns>
        /// <exception cref="ArgumentException">ManagerBaseNumber is not wrapped.</exception>
        public static BaseNumber Convert(ManagerBaseNumber baseNumber)
        {
            // Explicit cases keep the mapping independent of the numbers behind the two enums.
            switch (baseNumber)
            {
                case ManagerBaseNumber.Hexadecimal:
                    return BaseNumber.Hexadecimal;

                case ManagerBaseNumber.Bcd:
                    return BaseNumber.Bcd;

                // Unknown values throw ArgumentException instead of falling back to a default
                // base.
                default:
                    throw new ArgumentException("BaseNumber N°" + (int)baseNumber + " is not valid");
            }
        }

        /// <summary>
        /// Convert and check BaseNumber in ManagerBaseNumber.
        /// </summary>
        /// <param name="baseNumber">Input BaseNumber.</param>
        /// <returns>ManagerBaseNumber.</returns>
        /// <exception cref="ArgumentException">BaseNumber is not wrapped.</exception>
        public static ManagerBaseNumber Convert(BaseNumber baseNumber)
        {
            switch (baseNumber)
            {
                case BaseNumber.Hexadecimal:
                    return ManagerBaseNumber.Hexadecimal;

                case BaseNumber.Bcd:
                    return ManagerBaseNumber.Bcd;

                // Both directions must list the same members, or a value converts one way but
                // throws the other way.
                default:
                    throw new ArgumentException("BaseNumber N°" + (int)baseNumber + " is not valid");
            }
        }
    }
}
