using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaInformation
{
    /// <summary>
    /// Media information request
    /// </summary>
    internal class MediaInformationRequest : IMediaInformationRequest
    {
        //Action to do
        public MediaInformationAction Action { get; set; }
        //Media information
        public IMediaInformation MediaInformation { get; set; }
        //Parameters used for media requests
        private IParameterList _parameters = null;

        public IParameterList Parameters
        {
            get { return _parameters; }
            // A non-null value replaces the reference without copying. Null empties the current
            // list in place instead of storing null.
            set
            {
                if (value != null)
                {
                    _parameters = value;
                }
                else
                {
                    _parameters.Clear();
                }
            }
        }

        /// <summary>
        /// Media information request constructor
        /// </summary>
        /// <param name="action">Action to do</param>
        /// <param name="mediaInformation">Media information</param>
        /// <param name="parameterList">Parameters used for media requests</param>
        public MediaInformationRequest(MediaInformationAction action, IMediaInformation mediaInformation, IParameterList parameterList)
        {
            // Replace null before assigning. The setter's null branch calls Clear on the field,
            // which is still null while the constructor runs.
            if (parameterList == null)
            {
                parameterList = new ParameterList();
            }
            Action = action;
            MediaInformation = mediaInformation;
            Parameters = parameterList;
        }
    }

}
