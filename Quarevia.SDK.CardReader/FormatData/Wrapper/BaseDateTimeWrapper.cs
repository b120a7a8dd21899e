namespace Quarevia.SDK.CardReader.FormatData.Wrapper
{
    using System;
    using Manager.FormatData;

    /// <summary>
    /// Base DateTime wrapper.
    /// </summary>
    internal static class BaseDateTimeWrapper
    {
        /// <summary>
        /// Convert and check ManagerBaseDateTime in BaseDateTime.
        /// </summary>
        /// <param name="baseDateTime">Input ManagerBaseDateTime.</param>
        /// <returns>BaseDateTime.</returns>
        /// <exception cref="ArgumentException">ManagerBaseDateTime is not wrapped.</exception>
        public static BaseDateTime Convert(ManagerBaseDateTime baseDateTime)
        {
            // Maps by member name, not by numeric value, so the two enums may number their members
            // differently.
            switch (baseDateTime)
            {
                case ManagerBaseDateTime.Text:
                    return BaseDateTime.Text;

                case ManagerBaseDateTime.Binary:
                    return BaseDateTime.Binary;

                // Any value other than the two known members, such as an unchecked cast from int,
                // throws with the numeric value in the message.
                default:
                    throw new ArgumentException("BaseDateTime N°" + (int)baseDateTime + " is not valid");
            }
        }

        /// <summary>
        /// Convert and check BaseDateTime in ManagerBaseDateTime.
        /// </summary>
        /// <param name="baseDateTime">Input BaseDateTime.</param>
        /// <returns>ManagerBaseDateTime.</returns>
        /// <exception cref="ArgumentException">BaseDateTime is not wrapped.</exception>
        public static ManagerBaseDateTime Convert(BaseDateTime baseDateTime)
        {
            switch (baseDateTime)
            {
                case BaseDateTime.Text:
                    return ManagerBaseDateTime.Text;

                case BaseDateTime.Binary:
                    return ManagerBaseDateTime.Binary;

                // Same rule on this side. A new member needs a case in both methods.
                default:
                    throw new ArgumentException("BaseDateTime N°" + (int)baseDateTime + " is not valid");
            }
        }
    }
}
