using System;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// Class representing a media structure to add or/and delete by terminal
	/// </summary>
	public class MediaStructure : IMediaStructure
	{
		#region IMediaStructure Members
		/// <summary>
		/// Get the media name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Get the action type performed by terminal:
		/// - Add
		/// - Delete
		/// </summary>
		public MediaStructureAction Action { get; set; }
		
		/// <summary>
		/// Get the status for the structure action
		/// </summary>
		public MediaActionStatus Status { get; set; }
		
		/// <summary>
		/// Get the list of IMediaTypeStructure to add/delete the media.
		/// <remarks>For each IMediaTypeStructure, we only give the needed data:
		/// - Delete action, we give only the name</remarks>
		/// </summary>
		public IMediaTypeStructureList MediaTypeStructures { get; set; }
		
		#endregion IMediaStructure Members

		#region Constructors
		/// <summary>
		/// Internal so conversion code can carry a Status from the manager side. The public
		/// constructor always starts at NoError.
		/// </summary>
		internal MediaStructure(string name, MediaStructureAction action, IMediaTypeStructureList mediaTypeStructures, MediaActionStatus status)
		{
			Name = name;
			Action = action;
			Status = status;
			// The list is stored by reference and may be null. For a delete action, its entries
			// need only a name.
			MediaTypeStructures = mediaTypeStructures;
		}

		/// <summary>
		/// Constructor of MediaStructure
		/// </summary>
		/// <param name="name">Media name</param>
		/// <param name="action">Action to add or delete a media</param>
		/// <param name="mediaTypeStructures">
		/// List of IMediaTypeStructure to add/delete the media.
		/// - For each IMediaTypeStructure, we only give the needed data:
		/// - Delete action, we give only the name
		/// </param>
		/// <remarks>
		/// IMediaStructure.Status is set to MediaActionStatus.NoError
		/// </remarks>
		public MediaStructure(string name, MediaStructureAction action, IMediaTypeStructureList mediaTypeStructures)
			: this(name, action, mediaTypeStructures, MediaActionStatus.NoError)
		{
		}

		#endregion Constructors
		
		#region Methods

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// MediaTypeStructures is followed directly by "Status" with no separator. A null list
			// prints as nothing.
			return "Media structure: " + Name + ", Action = " + Action + ", " + MediaTypeStructures +
			       "Status = " + Status;
		}

		#endregion Methods
	}
}
