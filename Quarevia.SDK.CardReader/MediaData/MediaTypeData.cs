using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// Class representing a media type in order to read a value
	/// </summary>
	/// <remarks>Can be a TLV or a plain text in EF</remarks>
	public class MediaTypeData : IMediaTypeData
	{
		#region Constructors

		/// <summary>
		/// Constructor of MediaTypeData
		/// </summary>
		/// <param name="name">Media type name</param>
		/// <param name="length">Number of bytes to read</param>
		/// <param name="parameters">(Optional) Parameters for reading this media type, depends on the media type name</param>
		public MediaTypeData(string name, int length, IParameterList parameters)
		{
			// Length and parameters are stored unchecked; a zero or negative length is not
			// rejected here. Per the class docs, reads use length zero. Parameters may be null.
			Name = name;
			Length = length;
			Parameters = parameters;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// A null Parameters prints as empty text after "Parameters: ".
			return "Media type data: " + Name + ", Length: " + Length + ", Parameters: " + Parameters;
		}

		#endregion Methods

		#region IMediaTypeData Members

		/// <summary>
		/// Get the media type name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Get the number of bytes to read
		/// </summary>
		public int Length { get; set; }

		/// <summary>
		/// Get the parameters for reading this media type, depends on the media type name
		/// </summary>
		public IParameterList Parameters { get; set; }

		#endregion IMediaTypeData Members
	}
}
