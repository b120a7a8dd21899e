using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// A MediaConfiguration contains media configuration parameters List
    /// </summary>
    public class ManagerMediaConfiguration
    {
        /// A media type name: e.i. "eNC3d"
        public string MediaTypeName { get; set; }
        /// The MediaType's Parameters
        public ManagerParameterList Parameters { get; set; }

        /// <summary>
        /// A MediaConfiguration constructor
        /// </summary>
        /// <param name="mediaTypeName">A media type name: e.i. "eNC3d"</param>
        /// <param name="parameterList">The MediaType's Parameters</param>
        public ManagerMediaConfiguration(string mediaTypeName, ManagerParameterList parameterList)
        {
            // A null parameter list becomes an empty one, so Parameters is non-null after
            // construction and callers can iterate it without checking. MediaTypeName is stored
            // unchecked and may be null.
            if (parameterList == null)
            {
                parameterList = new ManagerParameterList();
            }
            MediaTypeName = mediaTypeName;
            Parameters = parameterList;
        }
    }
}
