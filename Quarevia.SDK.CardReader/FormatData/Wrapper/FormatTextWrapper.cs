namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using Manager.FormatData;

    /// <summary>
    /// Format text wrapper.
    /// </summary>
    internal static class FormatTextWrapper
    {
        /// <summary>
        /// Convert and check ManagerFormatText in IFormatText.
        /// </summary>
        /// <param name="formatText">Input ManagerFormatText.</param>
        /// <returns>IFormatText.</returns>
        public static IFormatText Convert(ManagerFormatText formatText)
        {
            // Null passes through as null.
            if (formatText == null)
            {
                return null;
            }

            // Only Utf8 is accepted as a charset. Any other charset, or an unknown input base,
            // throws before the object is built.
            return new FormatText(TextCharsetWrapper.Convert(formatText.Charset), BaseNumberWrapper.Convert(formatText.InputBase));
        }

        /// <summary>
        /// Convert and check IFormatText in ManagerFormatText.
        /// </summary>
        /// <param name="formatText">Input IFormatText.</param>
        /// <returns>ManagerFormatText.</returns>
        public static ManagerFormatText Convert(IFormatText formatText)
        {
            if (formatText == null)
            {
                return null;
            }

            return new ManagerFormatText(TextCharsetWrapper.Convert(formatText.Charset), BaseNumberWrapper.Convert(formatText.InputBase));
        }
    }
}
