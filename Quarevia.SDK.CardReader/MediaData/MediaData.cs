using Quarevia.SDK.CardReader.FormatData;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// Class representing an ISO7816 profibile card medias data
	/// </summary>
	public class MediaData : IMediaData
	{
		#region Constructors

		/// <summary>
		/// Internal so conversion code can carry a Status from the manager side. The public
		/// constructors always start at NoError.
		/// </summary>
		internal MediaData(string name, MediaAction action, IFormatData format, IMediaTypeDataList mediaTypeDatas, MediaActionStatus status, object value)
		{
			// Format and MediaTypeDatas are stored as references, not copies, so later changes by
			// the caller show through this object.
			Name = name;
			Action = action;
			Format = format;
			MediaTypeDatas = mediaTypeDatas;
			Status = status;
			Value = value;
		}

		/// <summary>
		/// Constructor of MediaData
		/// </summary>
		/// <param name="name">Media name</param>
		/// <param name="action">
		/// Action type performed by terminal onto the media:
		/// - Read
		/// - Write
		/// </param>
		/// <param name="format">Format of the value after reading or before writing</param>
		/// <param name="mediaTypeDatas">
		/// List of IMediaTypeData to read/write the media.
		/// Read: MediaTypeData.Lenth is always set to zero
		/// Write: MediaTypeData.Length used to read data media
		/// </param>
		/// <param name="value">(Optional) Raw data from media or to write on the media</param>
		/// <remarks>
		/// IMediaData.Status is set to MediaActionStatus.NoError
		/// </remarks>
		public MediaData(string name, MediaAction action, IFormatData format, IMediaTypeDataList mediaTypeDatas, object value)
			: this(name, action, format, mediaTypeDatas, MediaActionStatus.NoError, value)
		{
		}

		/// <summary>
		/// Constructor of MediaData
		/// </summary>
		/// <param name="name">Media name</param>
		/// <param name="action">
		/// Action type performed by terminal onto the media:
		/// - Read
		/// - Write
		/// </param>
		/// <param name="format">Format of the value after reading or before writing</param>
		/// <param name="mediaTypeDatas">
		/// List of IMediaTypeData to read/write the media.
		/// Read: MediaTypeData.Lenth is always set to zero
		/// Write: MediaTypeData.Length used to read data media
		/// </param>
		/// <remarks>
		/// IMediaData.Status is set to MediaActionStatus.NoError
		/// IMediaData.Value set to null
		/// </remarks>
		public MediaData(string name, MediaAction action, IFormatData format, IMediaTypeDataList mediaTypeDatas)
			: this(name, action, format, mediaTypeDatas, MediaActionStatus.NoError, null)
		{
		}

		#endregion Constructors

		#region IMediaData Members

		/// <summary>
		/// Get the media name
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Get the action type performed by terminal onto the media:
		/// - Read
		/// - Write
		/// </summary>
		public MediaAction Action { get; set; }

		/// <summary>
		/// Get the format of the value after reading or before writing
		/// </summary>
		public IFormatData Format { get; set; }

		/// <summary>
		/// Get or set value to write
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Get the status of the communication with the media
		/// </summary>
		public MediaActionStatus Status { get; set; }

		/// <summary>
		/// Get the list of IMediaTypeData to read/write the media.
		/// Read: MediaTypeData.Lenth is always set to zero
		/// Write: MediaTypeData.Length used to read data media
		/// </summary>
		public IMediaTypeDataList MediaTypeDatas { get; set; }

		#endregion IMediaData Members

		#region Methods

		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// Status and Value are joined with no separator between them. A null Format, list or
			// Value adds nothing, because concatenation treats null as empty.
			return "Media data: " + Name + ", Action = " + Action + ", " + Format + ", " +
			       MediaTypeDatas + "Status = " + Status + Value;
		}

		#endregion Methods
	}
}
