/*
 * Maps the three-valued format media-type enum one to one between the Manager layer and the SDK,
 * matching members by name. Values outside the three named cases are rejected with
 * ArgumentException rather than passed through, so a member added to either enum fails here until
 * a case is written for it.
 */
namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using System;
    using Manager.FormatData;

    /// <summary>
    /// Format data media type wrapper.
    /// </summary>
    internal static class FormatDataMediaTypeWrapper
    {
        /// <summary>
        /// Convert and check ManagerFormatDataMediaType in FormatDataMediaType.
        /// </summary>
        /// <param name="formatDataMediaType">Input ManagerFormatDataMediaType.</param>
        /// <returns>FormatDataMediaType.</returns>
        /// <exception cref="ArgumentException">ManagerFormatDataMediaType is not wrapped.</exception>
        public static FormatDataMediaType Convert(ManagerFormatDataMediaType formatDataMediaType)
        {
            // Because cases are matched by name, the numeric values of the two enums need not
            // agree.
            switch (formatDataMediaType)
            {
                case ManagerFormatDataMediaType.Number:
                    return FormatDataMediaType.Number;

                case ManagerFormatDataMediaType.Text:
                    return FormatDataMediaType.Text;

                case ManagerFormatDataMediaType.DateTime:
                    return FormatDataMediaType.DateTime;

                // Anything not matched throws with the raw integer in the message. For example, an
                // enum cast from 7 that is none of the three cases gives "FormatDataMediaType N°7
                // is not valid".
                default:
                    throw new ArgumentException("FormatDataMediaType N°" + (int)formatDataMediaType + " is not valid");
            }
        }

        /// <summary>
        /// Convert and check FormatDataMediaType in ManagerFormatDataMediaType.
        /// </summary>
        /// <param name="formatDataMediaType">Input FormatDataMediaType.</param>
        /// <returns>ManagerFormatDataMediaType.</returns>
        /// <exception cref="ArgumentException">FormatDataMediaType is not wrapped.</exception>

        public static ManagerFormatDataMediaType Convert(FormatDataMediaType formatDataMediaType)
        {
            switch (formatDataMediaType)
            {
                case FormatDataMediaType.Number:
                    return ManagerFormatDataMediaType.Number;

                case FormatDataMediaType.Text:
                    return ManagerFormatDataMediaType.Text;

                case FormatDataMediaType.DateTime:
                    return ManagerFormatDataMediaType.DateTime;

                default:
                    // The message text is the same as in the other direction, so the text alone
                    // does not tell which enum was rejected.
                    throw new ArgumentException("FormatDataMediaType N°" + (int)formatDataMediaType + " is not valid");
            }
        }
    }
}
