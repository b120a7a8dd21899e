/*
 * Converts integer text or an int to float; text is parsed as Int32, so "2.5" is rejected.
 */
using System;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    static class ConvertNumber
    {
        public static float ToDecimal(string value)
        {
            return Convert.ToInt32(value);
        }

        public static float ToDecimal(int value)
        {
            return value;
        }
    }
}
