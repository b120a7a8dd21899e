using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaInformation
{
    /// <summary>
    /// This class represents a media information request.
    /// This class inherits from the IMediaInformationRequest interface
    /// </summary>
    public class MediaInformationRequest : IMediaInformationRequest
    {
        /// <summary>
        /// Kept non-null as in MediaConfiguration: an empty list from the constructor, and cleared
        /// rather than replaced on null.
        /// </summary>
        private IParameterList _parameters;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MediaInformationRequest class
        /// </summary>
        /// <param name="action">Media Information action requested</param>
        /// <param name="mediaInformation">Media to request information</param>
        /// <param name="parameterList">Additional customised request parameters</param>
        public MediaInformationRequest(MediaInformationAction action, IMediaInformation mediaInformation, IParameterList parameterList)
        {
            // Needed before the Parameters assignment, whose null branch would call Clear on a
            // field that is still null.
            if (parameterList == null)
                parameterList = new ParameterList();

            Action = action;
            // Not checked; a null media information is stored as is.
            MediaInformation = mediaInformation;
            Parameters = parameterList;
        }

        #endregion Constructors

        #region IMediaInformationRequest Members

        /// <summary>
        /// Gets or sets the media information action to perform
        /// </summary>
        public MediaInformationAction Action { get; set; }

        /// <summary>
        /// Gets or sets the  media for which information is required
        /// </summary>
        public IMediaInformation MediaInformation { get; set; }

        /// <summary>
        /// Gets or sets additional customised parameter related to the information request
        /// </summary>
        public IParameterList Parameters
        {
            get { return _parameters; }

            set
            {
                // Null empties the list in place, so other references to this same list see it
                // cleared too.
                if (value != null)
                    _parameters = value;
                else
                    _parameters.Clear();
            }
        }

        #endregion IMediaInformationRequest Members
    }
}
