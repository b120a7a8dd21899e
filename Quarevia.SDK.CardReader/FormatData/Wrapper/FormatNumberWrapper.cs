namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using Manager.FormatData;

    /// <summary>
    /// Format number wrapper.
    /// </summary>
    internal static class FormatNumberWrapper
    {
        /// <summary>
        /// Convert and check ManagerFormatNumber in IFormatNumber.
        /// </summary>
        /// <param name="formatNumber">Input ManagerFormatNumber.</param>
        /// <returns>IFormatNumber.</returns>
        public static IFormatNumber Convert(ManagerFormatNumber formatNumber)
        {
            // Null passes through as null, the same as in the other format wrappers.
            if (formatNumber == null)
            {
                return null;
            }

            // Base and InputBase both go through BaseNumberWrapper, so either may throw
            // ArgumentException, and Endian may throw as well.
            return new FormatNumber(BaseNumberWrapper.Convert(formatNumber.Base), FormatEndianWrapper.Convert(formatNumber.Endian), BaseNumberWrapper.Convert(formatNumber.InputBase));
        }

        /// <summary>
        /// Convert and check IFormatNumber in ManagerFormatNumber.
        /// </summary>
        /// <param name="formatNumber">Input IFormatNumber.</param>
        /// <returns>ManagerFormatNumber.</returns>
        public static ManagerFormatNumber Convert(IFormatNumber formatNumber)
        {
            if (formatNumber == null)
            {
                return null;
            }

            return new ManagerFormatNumber(BaseNumberWrapper.Convert(formatNumber.Base), FormatEndianWrapper.Convert(formatNumber.Endian), BaseNumberWrapper.Convert(formatNumber.InputBase));
        }
    }
}
