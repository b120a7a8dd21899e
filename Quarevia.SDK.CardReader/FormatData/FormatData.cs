using System;

namespace Quarevia.SDK.CardReader.FormatData
{
	/// <summary>
	/// Class representing the format of a value to read or a value to write on a
	/// media.
	/// </summary>
	public class FormatData : IFormatData
	{
		#region Constructors
		/// <summary>
		/// Constructor of FormatData
		/// </summary>
		/// <param name="parameterNumber">Set to media number and set properties associated</param>
		/// <param name="returnedValueType">Set the desired returned value</param>
		public FormatData(IFormatNumber parameterNumber, FormatDataReturnedType returnedValueType)
		{
			// Each constructor sets FormatMediaType to match the one parameter object it receives.
			// The other two Parameter properties stay null, so readers must check FormatMediaType
			// before using a parameter.
			FormatMediaType = FormatDataMediaType.Number;
			ParameterNumber = parameterNumber;
			ReturnedValueType = returnedValueType;
		}

		/// <summary>
		/// Constructor of FormatData
		/// </summary>
		/// <param name="parameterText">Set to media text and set properties associated</param>
		/// <param name="returnedValueType">
		/// Set the desired returned value. /!\ Base object ineffective
		/// </param>
		public FormatData(IFormatText parameterText, FormatDataReturnedType returnedValueType)
		{
			// Only ParameterText is set here. ParameterNumber and ParameterDateTime stay null.
			FormatMediaType = FormatDataMediaType.Text;
			ParameterText = parameterText;
			ReturnedValueType = returnedValueType;
		}

		/// <summary>
		/// Constructor of FormatData
		/// </summary>
		/// <param name="parameterDateTime">Set to media date/time and set properties associated</param>
		/// <param name="returnedValueType">
		/// Set the desired returned value. /!\ Base object ineffective
		/// </param>
		public FormatData(IFormatDateTime parameterDateTime, FormatDataReturnedType returnedValueType)
		{
			// Only ParameterDateTime is set here. ParameterNumber and ParameterText stay null.
			FormatMediaType = FormatDataMediaType.DateTime;
			ParameterDateTime = parameterDateTime;
			ReturnedValueType = returnedValueType;
		}
		#endregion Constructors

		#region IFormatData Members
		/// <summary>
		/// Gets the media format
		/// </summary>
		public FormatDataMediaType FormatMediaType { get; set; }
		
		/// <summary>
		/// Gets the desired returned value type
		/// </summary>
		public FormatDataReturnedType ReturnedValueType { get; set; }
		
		/// <summary>
		/// Gets the format of the number value
		/// </summary>
		public IFormatNumber ParameterNumber
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets the format of the text value
		/// </summary>
		public IFormatText ParameterText
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets the format of the date/time value
		/// </summary>
		public IFormatDateTime ParameterDateTime
		{
			get;
			set;
		}

		#endregion IFormatData Members

		#region Methods

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// Prints only the parameter that matches FormatMediaType. If that property is later
			// set to a different type without setting its parameter, the null parameter prints as
			// empty text. A value outside the three cases prints just the label.
			switch (FormatMediaType)
			{
			case FormatDataMediaType.DateTime:
				return "Format data: Return value type = " + ReturnedValueType + ", " + ParameterDateTime;
			case FormatDataMediaType.Number:
				return "Format data: Return value type = " + ReturnedValueType + ", " + ParameterNumber;
			case FormatDataMediaType.Text:
				return "Format data: Return value type = " + ReturnedValueType + ", " + ParameterText;
			default:
				return "Format data";
			}
		}
		#endregion Methods
	}
}
