using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// Class representing a structure to create or delete a media type.
	/// </summary>
	public class MediaTypeStructure : IMediaTypeStructure
	{
		#region Constructors
		
		/// <summary>
		/// Constructor of MediaTypeStructure
		/// </summary>
		/// <param name="name">Media type name</param>
		/// <param name="structureData">
		/// Value of the structure content to write.
		/// <remarks>For delete action, it can not be set</remarks>
		/// </param>
		/// <param name="parameters">Parameters for creation or deletion a media.</param>
		public MediaTypeStructure(string name, byte[] structureData, IParameterList parameters)
		{
			// The byte array is stored by reference, not copied, so later changes to it by the
			// caller show here. It may be null for a delete action.
			Name = name;
			StructureData = structureData;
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
			// A null array is reported as length 0, so null and empty data print the same. The
			// bytes themselves are never printed.
			return "Media type structure: " + Name + ", Length structure data: " + (StructureData == null ? 0 : StructureData.Length);
		}
		#endregion Methods

		#region IMediaTypeStructure Members
		/// <summary>
		/// Get the media type name
		/// </summary>
		public string Name { get; set; }
		
		/// <summary>
		/// Get the structure content to write.
		/// <remarks>For delete action, it can not be set</remarks>
		/// </summary>
		public byte[] StructureData { get; set; }
		
		/// <summary>
		/// Get the parameters for write this media type, depends on the media type name
		/// </summary>
		public IParameterList Parameters { get; set; }

		#endregion IMediaTypeStructureMembers
	}	
}
