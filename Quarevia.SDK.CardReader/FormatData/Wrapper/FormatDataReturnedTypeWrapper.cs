/*
 * Maps the format returned-type enum one to one between the Manager layer and the SDK in both
 * directions. It has four cases, the three media types plus Float, so a value can come back as a
 * kind its media type does not name, such as a number described by FormatDataWrapper with Float as
 * its returned type. Unmatched values raise ArgumentException carrying the raw integer.
 */
namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using System;
    using Manager.FormatData;

    /// <summary>
    /// Format data returned type wrapper.
    /// </summary>
    internal static class FormatDataReturnedTypeWrapper
    {
        /// <summary>
        /// Convert and check ManagerFormatDataReturnedType in FormatDataReturnedType.
        /// </summary>
        /// <param name="formatDataReturnedType">Input ManagerFormatDataReturnedType.</param>
        /// <returns>FormatDataReturnedType.</returns>
        /// <exception cref="ArgumentException">ManagerFormatDataReturnedType is not wrapped.</exception>
        public static FormatDataReturnedType Convert(ManagerFormatDataReturnedType formatDataReturnedType)
        {
            // Cases are matched by member name, so the two enums may number their members
            // differently.
            switch (formatDataReturnedType)
            {
                case ManagerFormatDataReturnedType.Number:
                    return FormatDataReturnedType.Number;

                case ManagerFormatDataReturnedType.Text:
                    return FormatDataReturnedType.Text;

                case ManagerFormatDataReturnedType.DateTime:
                    return FormatDataReturnedType.DateTime;

                // Float has no counterpart in FormatDataMediaType and exists only as a returned
                // type.
                case ManagerFormatDataReturnedType.Float:
                    return FormatDataReturnedType.Float;

                default:
                    // For example, a value whose integer is 9 and which matches none of the four
                    // cases throws with the message "FormatDataReturnedType N°9 is not valid".
                    throw new ArgumentException("FormatDataReturnedType N°" + (int)formatDataReturnedType + " is not valid");
            }
        }

        /// <summary>
        /// Convert and check FormatDataReturnedType in ManagerFormatDataReturnedType.
        /// </summary>
        /// <param name="formatDataReturnedType">Input FormatDataReturnedType.</param>
        /// <returns>ManagerFormatDataReturnedType.</returns>
        /// <exception cref="ArgumentException">FormatDataReturnedType is not wrapped.</exception>
        public static ManagerFormatDataReturnedType Convert(FormatDataReturnedType formatDataReturnedType)
        {
            switch (formatDataReturnedType)
            {
                case FormatDataReturnedType.Number:
                    return ManagerFormatDataReturnedType.Number;

                case FormatDataReturnedType.Text:
                    return ManagerFormatDataReturnedType.Text;

                case FormatDataReturnedType.DateTime:
                    return ManagerFormatDataReturnedType.DateTime;

                case FormatDataReturnedType.Float:
                    return ManagerFormatDataReturnedType.Float;

                default:
                    // The SDK enum throws here too. FormatDataWrapper calls both overloads, so an
                    // unknown returned type aborts a whole format-data conversion.
                    throw new ArgumentException("FormatDataReturnedType N°" + (int)formatDataReturnedType + " is not valid");
            }
        }
    }
}
