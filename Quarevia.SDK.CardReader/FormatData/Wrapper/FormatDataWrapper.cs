/*
 * Converts a format description between the Manager and SDK types. The media type chooses which
 * one of the three parameter objects (number, text or date-time) is converted by its own wrapper.
 * That parameter is passed to the constructor together with the converted returned type, and the
 * other two parameters are ignored.
 */
namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using Manager.FormatData;

    /// <summary>
    /// Format data wrapper.
    /// </summary>
    internal static class FormatDataWrapper
    {
        /// <summary>
        /// Convert and check ManagerIFormatData in IFormatData.
        /// </summary>
        /// <param name="formatData">Input ManagerIFormatData.</param>
        /// <returns>IFormatData.</returns>
        public static IFormatData Convert(ManagerFormatData formatData)
        {
            // For example, FormatMediaType Number with ReturnedValueType Float yields a FormatData
            // built from the converted ParameterNumber and Float, whatever ParameterText or
            // ParameterDateTime hold.
            switch (formatData.FormatMediaType)
            {
                case ManagerFormatDataMediaType.Number:
                    return new FormatData(FormatNumberWrapper.Convert(formatData.ParameterNumber), FormatDataReturnedTypeWrapper.Convert(formatData.ReturnedValueType));

                case ManagerFormatDataMediaType.Text:
                    return new FormatData(FormatTextWrapper.Convert(formatData.ParameterText), FormatDataReturnedTypeWrapper.Convert(formatData.ReturnedValueType));

                case ManagerFormatDataMediaType.DateTime:
                    return new FormatData(FormatDateTimeWrapper.Convert(formatData.ParameterDateTime), FormatDataReturnedTypeWrapper.Convert(formatData.ReturnedValueType));
            }

            // A media type outside the three cases returns null here, unlike the enum wrappers,
            // which throw.
            return null;
        }

        /// <summary>
        /// Convert and check IFormatData in ManagerIFormatData.
        /// </summary>
        /// <param name="formatData">Input IFormatData.</param>
        /// <returns>ManagerIFormatData.</returns>
        public static ManagerFormatData Convert(IFormatData formatData)
        {
            switch (formatData.FormatMediaType)
            {
                case FormatDataMediaType.Number:
                    return new ManagerFormatData(FormatNumberWrapper.Convert(formatData.ParameterNumber), FormatDataReturnedTypeWrapper.Convert(formatData.ReturnedValueType));

                case FormatDataMediaType.Text:
                    return new ManagerFormatData(FormatTextWrapper.Convert(formatData.ParameterText), FormatDataReturnedTypeWrapper.Convert(formatData.ReturnedValueType));

                case FormatDataMediaType.DateTime:
                    return new ManagerFormatData(FormatDateTimeWrapper.Convert(formatData.ParameterDateTime), FormatDataReturnedTypeWrapper.Convert(formatData.ReturnedValueType));
            }

            // The same null fallback applies in this direction. A null formatData argument instead
            // throws NullReferenceException at the switch.
            return null;
        }
    }
}
