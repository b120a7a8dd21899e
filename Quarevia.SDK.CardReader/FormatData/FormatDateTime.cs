namespace Quarevia.SDK.CardReader.FormatData
{
    /// <summary>
    /// Class representing the format of a value to read or a value to write on a
    /// media to date/time.
    /// </summary>
    public class FormatDateTime : IFormatDateTime
    {
        /// <summary>
        /// Constructor of FormatDateTime
        /// </summary>
        /// <param name="baseDateTime">Media date/time's base</param>
        /// <param name="format">
        /// Media date/time's format. 
        /// Precondition: Must match the .NET Format for Date/Time
        /// </param>
        public FormatDateTime(BaseDateTime baseDateTime, string format)
        {
            // The format string is stored as given and is not checked against any pattern here.
            Base = baseDateTime;
            Format = format;
        }

        /// <summary>
        /// Gets the media date/time's base
        /// </summary>
        public BaseDateTime Base
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the media date/time's format (International Components for Unicode - ICU)
        /// http://icu-project.org/apiref/icu4c/classicu_1_1SimpleDateFormat.html#details
        /// </summary>
        public string Format
        {
            get;
            set;
        }

        /// <summary>
        /// A null Format prints as empty text, because string concatenation treats null as empty.
        /// </summary>
        public override string ToString()
        {
            return "Format date time: Base = " + Base + ", Format = " + Format;
        }
    }
}
