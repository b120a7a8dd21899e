/*
 * Describes one media value: how it is laid out on the media and which type reading returns. Each
 * constructor takes one parameter kind and sets the matching media type, which FormatDataWrapper
 * switches on to choose the number, text or date/time helper.
 */
namespace Quarevia.SDK.CardReader.Manager.FormatData
{
    /// <summary>
    /// Format of a value to read from or to write on a media.
    /// </summary>
    public class ManagerFormatData
    {
        /// <summary>
        /// FormatDataWrapper reads only the parameter property that matches this type, and the
        /// constructors leave the other two unset.
        /// </summary>
        public ManagerFormatDataMediaType FormatMediaType { get; set; }
        /// <summary>
        /// Only the read helpers receive this value; writing ignores it.
        /// </summary>
        public ManagerFormatDataReturnedType ReturnedValueType { get; set; }
        public ManagerFormatNumber ParameterNumber { get; set; }
        public ManagerFormatText ParameterText { get; set; }
        public ManagerFormatDateTime ParameterDateTime { get; set; }

        public ManagerFormatData(ManagerFormatNumber parameterNumber, ManagerFormatDataReturnedType returnedValueType)
        {
            FormatMediaType = ManagerFormatDataMediaType.Number;
            ParameterNumber = parameterNumber;
            ReturnedValueType = returnedValueType;
        }

        public ManagerFormatData(ManagerFormatText parameterText, ManagerFormatDataReturnedType returnedValueType)
        {
            FormatMediaType = ManagerFormatDataMediaType.Text;
            ParameterText = parameterText;
            ReturnedValueType = returnedValueType;
        }

        public ManagerFormatData(ManagerFormatDateTime parameterDateTime, ManagerFormatDataReturnedType returnedValueType)
        {
            FormatMediaType = ManagerFormatDataMediaType.DateTime;
            ParameterDateTime = parameterDateTime;
            ReturnedValueType = returnedValueType;
        }
    }
}
