using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
	/// <summary>
	/// Class representing an ISO7816 profibile card medias data
	/// </summary>
	public class MediaInformation : IMediaInformation
	{
		#region IMediaInformation Members
		/// <summary>
		/// Gets the unique identifer of the media
		/// </summary>
		public string Uid { get; set; }

		/// <summary>
		/// Gets the string media technology
		/// </summary>
		public string MediaTechnology { get; set; }
		
		/// <summary>
		///  Gets a boolean indicating if the media is autheticate or not.
		/// </summary>
		public bool Authenticate { get; set; }

		/// <summary>
		/// Gets the list of parameters
		/// </summary>
		public IParameterList Parameters { get; set; }

		/// <summary>
		/// Gets the list of MediaConfiguration
		/// </summary>
		/// <remarks>
		/// Providing list of IMediaConfiguration for each media type of the device. The enumerated value must be contained in the set of permissible values defined in the IMediaTypeName class. For each IMediaConfiguration, we only give the needed data for information requested.
		/// </remarks>
		public IMediaConfigurationList MediaConfigurations { get; set; }

		#endregion IMediaInformation Members

		#region Constructors
		/// <summary>
		/// Constructor of MediaInformation
		/// </summary>
		/// <param name="uid">Media unique identifier</param>
		/// <param name="mediaTechnology">String media technology</param>
		/// <param name="authenticate">The boolean that indicates if media is autheticated or not. True for autheticated, false for unauthenticated</param>
		/// <param name="parameters">The List of parameters</param>
		/// <param name="mediaConfigurations">List of MediaConfiguration</param>
		public MediaInformation(string uid, string mediaTechnology, bool authenticate, IParameterList parameters, IMediaConfigurationList mediaConfigurations)
		{
			// Null lists are replaced with empty ones, so Parameters and MediaConfigurations are
			// never null right after construction. Callers can take Count without a null check.
			if (parameters == null)
			{
				parameters = new ParameterList();
			}
			if (mediaConfigurations == null)
			{
				mediaConfigurations = new MediaConfigurationList();
			}

			// Uid and MediaTechnology are kept as given, including null.
			Uid = uid;
			MediaTechnology = mediaTechnology;
			Authenticate = authenticate;
			Parameters = parameters;
			MediaConfigurations = mediaConfigurations;
		}

		#endregion Constructors

		#region Methods
		
		/// <summary>
		/// Represents the current object in a human readable string
		/// </summary>
		/// <returns>The human readable string of the current object</returns>
		public override string ToString()
		{
			// string.Format prints null arguments as empty text, so an unset Uid or technology
			// leaves an empty field rather than throwing.
			return string.Format("Media information: UID = {0}, Technology = {1}, Authenticate = {2}, Parameters = {3}, MediaConfiguration = {4}", Uid, MediaTechnology, Authenticate, Parameters, MediaConfigurations);
		}

		#endregion Methods
	}
}
