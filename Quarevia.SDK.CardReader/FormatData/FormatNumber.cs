namespace Quarevia.SDK.CardReader.FormatData
{
	/// <summary>
	/// Class representing the format of a value to read or a value to write on a
	/// media to number.
	/// </summary>
	public class FormatNumber : IFormatNumber
	{
		#region Constructors
		/// <summary>
		/// Constructor of FormatNumber
		/// </summary>
		/// <param name="baseNumber">Media number's base</param>
		/// <param name="endian">Media number's endian</param>
		/// <param name="inputBase">Terminal number's base for number parameter</param>
		public FormatNumber(BaseNumber baseNumber, FormatEndian endian, BaseNumber inputBase)
		{
			// The values are stored without checks. Base and Endian describe the media side, while
			// InputBase describes the terminal side.
			Base = baseNumber;
			Endian = endian;
			InputBase = inputBase;
		}
		#endregion Constructors
		
		#region IFormatNumber Members
		/// <summary>
		/// Gets the media number's base
		/// </summary> 
		public BaseNumber Base
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets the media's endian
		/// </summary>
		public FormatEndian Endian
		{
			get;
			set;
		}
		
		/// <summary>
		/// Gets the terminal's base for number parameter
		/// </summary>
		public BaseNumber InputBase
		{
			get;
			set;
		}
		#endregion IFormatnumber Members

		#region Methods

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// Enum members print by name, e.g. "Format number: Base = X, Endian = Y, InputBase =
			// Z".
			return "Format number: Base = " + Base + ", Endian = " + Endian + ", InputBase = " + InputBase;
		}
		#endregion Methods

	}
}
