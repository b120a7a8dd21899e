namespace Quarevia.SDK.CardReader.Commons.Utils
{
    /// <summary>
    /// Utility for string
    /// </summary>
    public class StringUtility
    {
        /// <summary>
        /// Format parameter of a string
        /// </summary>
        /// <param name="format">Format of output string</param>
        /// <param name="args">Parameters</param>
        /// <returns>a string</returns>
        public static string Format(string format, params object[] args)
        {
            // A null format throws ArgumentNullException, and a placeholder beyond args throws
            // FormatException. For example, "{0}-{1}" with ("A", 2) gives "A-2".
            return string.Format(format, args);
        }
    }
}
