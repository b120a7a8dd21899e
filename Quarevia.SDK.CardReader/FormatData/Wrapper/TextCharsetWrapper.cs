namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using System;
    using Manager.FormatData;

    /// <summary>
    /// Text charset wrapper.
    /// </summary>
    internal static class TextCharsetWrapper
    {
        /// <summary>
        /// Convert and check ManagerTextCharset in TextCharset.
        /// </summary>
        /// <param name="textCharset">Input ManagerTextCharset.</param>
        /// <returns>TextCharset.</returns>
        /// <exception cref="ArgumentException">ManagerTextCharset is not wrapped.</exception>
        public static TextCharset Convert(ManagerTextCharset textCharset)
        {
            // Utf8 is the only mapped charset. Every other value reaches the default and throws.
            switch (textCharset)
            {
                case ManagerTextCharset.Utf8:
                    return TextCharset.Utf8;

                default:
                    throw new ArgumentException("TextCharset N°" + (int)textCharset + " is not valid");
            }
        }

        /// <summary>
        /// Convert and check TextCharset in ManagerTextCharset.
        /// </summary>
        /// <param name="textCharset">Input TextCharset.</param>
        /// <returns>ManagerTextCharset.</returns>
        /// <exception cref="ArgumentException">TextCharset is not wrapped.</exception>
        public static ManagerTextCharset Convert(TextCharset textCharset)
        {
            switch (textCharset)
            {
                case TextCharset.Utf8:
                    return ManagerTextCharset.Utf8;

                // A charset added to either enum needs a case here and in the method above, or
                // text formats that use it cannot convert.
                default:
                    throw new ArgumentException("TextCharset N°" + (int)textCharset + " is not valid");
            }
        }
    }
}
