namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    /// <summary>
    /// Base of a date/time on the media.
    /// </summary>
    public enum ManagerBaseDateTime
    {
        Text = 0,
        Binary = 1
    }

    /// <summary>
    /// Base of a number.
    /// </summary>
    public enum ManagerBaseNumber
    {
        Hexadecimal = 0,
        Bcd = 1
    }

    /// <summary>
    /// Type of the data on the media.
    /// </summary>
    public enum ManagerFormatDataMediaType
    {
        /// <summary>
        /// These values mirror the first three of ManagerFormatDataReturnedType.
        /// </summary>
        Number = 0,
        Text = 1,
        DateTime = 2
    }

    /// <summary>
    /// Type of the value returned.
    /// </summary>
    public enum ManagerFormatDataReturnedType
    {
        Number = 0,
        Text = 1,
        DateTime = 2,
        /// <summary>
        /// Float has no counterpart in ManagerFormatDataMediaType; it exists only as a way of
        /// returning a value that has been read.
        /// </summary>
        Float = 3
    }

    /// <summary>
    /// Byte order of a number on the media.
    /// </summary>
    public enum ManagerFormatEndian
    {
        Big = 0,
        Little = 1
    }

    /// <summary>
    /// Charset of a text on the media.
    /// </summary>
    public enum ManagerTextCharset
    {
        /// <summary>
        /// Utf8 is the only charset this enum defines.
        /// </summary>
        Utf8 = 0
    }
}
