using Quarevia.SDK.CardReader.Manager.MediaData;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaInformation
{
    /// <summary>
    /// Media information request
    /// </summary>
    public class ManagerMediaInformationRequest
    {
        //Action to do
        public ManagerMediaInformationAction Action { get; set; }
        //Media information
        public ManagerMediaInformation MediaInformation { get; set; }
        //Parameters used for media requests
        private ManagerParameterList _parameters = null;

        public ManagerParameterList Parameters
        {
            get { return _parameters; }
            // A non-null value replaces the list reference, and the list is not copied. Null
            // instead empties the current list in place, so Parameters keeps the same object.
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
        public ManagerMediaInformationRequest(ManagerMediaInformationAction action, ManagerMediaInformation mediaInformation, ManagerParameterList parameterList)
        {
            // Replace null before assigning. The setter's null branch clears the existing field,
            // which is still null during construction.
            if (parameterList == null)
            {
                parameterList = new ManagerParameterList();
            }
            Action = action;
            MediaInformation = mediaInformation;
            Parameters = parameterList;
        }
    }
}
