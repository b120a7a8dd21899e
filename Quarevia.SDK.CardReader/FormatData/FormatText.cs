namespace Quarevia.SDK.CardReader.FormatData
{
	/// <summary>
	/// Class representing the format of a value to read or a value to write on a
	/// media to text.
	/// </summary>
	public class FormatText : IFormatText
	{
		#region Constructors
		/// <summary>
		/// Constructor of FormatText
		/// </summary>
		/// <param name="charset">Media text's charset</param>
		/// <param name="inputBase">Terminal number's base for text parameter</param>
		public FormatText(TextCharset charset, BaseNumber inputBase)
		{
			// Charset describes the media text, while InputBase describes the terminal parameter.
			// Neither is checked here.
			Charset = charset;
			InputBase = inputBase;
		}
		#endregion Constructors
		
		#region IFormatText Members
		/// <summary>
		/// Gets the media text's charset
		/// </summary>
		public TextCharset Charset
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the terminal's base for text parameter
		/// </summary>
		public BaseNumber InputBase
		{
			get;
			set;
		}
		#endregion IFormatText Members

		#region Methods
		
		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// Both enum values print by member name.
			return "Format text: Charset = " + Charset + ", InputBase = " + InputBase;
		}
		#endregion Methods
	}
}
