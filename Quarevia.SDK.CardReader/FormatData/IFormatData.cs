using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.FormatData {
    /// <summary>
    ///  Specifies a base date time values.
    /// </summary>
    public enum BaseDateTime {
        /// <summary>
        /// Used by IFormatDateTime.Base. Text is 0, so it is the default value of the type.
        /// </summary>
        Text = 0,
        Binary = 1
    }

    /// <summary>
    ///  Specifies a base number values.
    /// </summary>
    public enum BaseNumber {
        /// <summary>
        /// Serves both as the output Base and as the InputBase in IFormatNumber and IFormatText.
        /// Bcd packs two decimal digits per byte, so the byte 0x12 stands for twelve rather than
        /// eighteen.
        /// </summary>
        Hexadecimal = 0,
        Bcd = 1
    }

    /// <summary>
    ///  Specifies a media return type.
    /// </summary>
    public enum FormatDataMediaType {
        /// <summary>
        /// Numbers 0 to 2 match the first three members of FormatDataReturnedType, so a numeric
        /// cast between the two enums maps Number, Text and DateTime onto each other.
        /// </summary>
        Number = 0,
        Text = 1,
        DateTime = 2
    }

    /// <summary>
    ///  Specifies a data return type.
    /// </summary>
    public enum FormatDataReturnedType {
        Number = 0,
        Text = 1,
        DateTime = 2,
        /// <summary>
        /// Float has no counterpart in FormatDataMediaType, so casting 3 to that enum gives a value
        /// with no name.
        /// </summary>
        Float = 3
    }

    /// <summary>
    ///  Specifies a endian values.
    /// </summary>
    public enum FormatEndian {
        /// <summary>
        /// Big is 0 and therefore the default endian of the type.
        /// </summary>
        Big = 0,
        Little = 1
    }

    /// <summary>
    ///  Represents a format conversion of media data.
    /// </summary>
    public interface IFormatData {

        /// <summary>
        ///  Gets or sets the data type of the medium card.
        /// </summary>
        FormatDataMediaType FormatMediaType { get; set; }

        /// <summary>
        ///  Gets or sets the data return type.
        /// </summary>
        FormatDataReturnedType ReturnedValueType { get; set; }

        /// <summary>
        ///  Gets or sets the number parameters.
        /// </summary>
        IFormatNumber ParameterNumber { get; set; }

        /// <summary>
        ///  Gets or sets the text parameters.
        /// </summary>
        IFormatText ParameterText { get; set; }

        /// <summary>
        ///  Gets or sets the date time parameters.
        /// </summary>
        IFormatDateTime ParameterDateTime { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a specific format conversion of date time.
    /// </summary>
    public interface IFormatDateTime {

        /// <summary>
        ///  Gets or sets the radix base.
        /// </summary>
        BaseDateTime Base { get; set; }

        /// <summary>
        ///  Gets or sets the format output of the date time.
        /// </summary>
        /// <example>Here are a few examples using <see cref="System.DateTimeOffset.ToString(string)"/>:.
        /// <code>
        /// var format = new FormatDateTime();
        /// format.Base = BaseDateTime.Binary;
        /// format.Format = "d MMMM yyyy";
        /// </code>
        /// </example>
        string Format { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a specific format conversion of number.
    /// </summary>
    public interface IFormatNumber {

        /// <summary>
        ///  Gets or sets the output base.
        /// </summary>
        BaseNumber Base { get; set; }

        /// <summary>
        ///  Gets or sets the endian.
        /// </summary>
        FormatEndian Endian { get; set; }

        /// <summary>
        ///  Gets or sets the input base.
        /// </summary>
        BaseNumber InputBase { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a specific format conversion of text.
    /// </summary>
    public interface IFormatText {

        /// <summary>
        ///  Gets or sets the charset.
        /// </summary>
        TextCharset Charset { get; set; }

        /// <summary>
        ///  Gets or sets the input base.
        /// </summary>
        BaseNumber InputBase { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Specifies a text charset values.
    /// </summary>
    public enum TextCharset {
        /// <summary>
        /// This is the only member, and as 0 it is also the default charset.
        /// </summary>
        Utf8 = 0
    }
}
