namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using Manager.FormatData;

    /// <summary>
    /// Format DateTime wrapper.
    /// </summary>
    internal static class FormatDateTimeWrapper
    {
        /// <summary>
        /// Convert and check ManagerFormatDateTime in IFormatDateTime.
        /// </summary>
        /// <param name="formatDateTime">Input ManagerFormatDateTime.</param>
        /// <returns>IFormatDateTime.</returns>
        public static IFormatDateTime Convert(ManagerFormatDateTime formatDateTime)
        {
            // A null format passes through as null, so a missing DateTime parameter is forwarded
            // without a check.
            if (formatDateTime == null)
            {
                return null;
            }

            return new FormatDateTime(BaseDateTimeWrapper.Convert(formatDateTime.Base), formatDateTime.Format);
        }

        /// <summary>
        /// Convert and check IFormatDateTime in ManagerFormatDateTime.
        /// </summary>
        /// <param name="formatDateTime">Input IFormatDateTime.</param>
        /// <returns>ManagerFormatDateTime.</returns>
        public static ManagerFormatDateTime Convert(IFormatDateTime formatDateTime)
        {
            if (formatDateTime == null)
            {
                return null;
            }

            // Format is passed on unchanged. Only Base is mapped, and it may throw
            // ArgumentException.
            return new ManagerFormatDateTime(BaseDateTimeWrapper.Convert(formatDateTime.Base), formatDateTime.Format);
        }
    }
}
