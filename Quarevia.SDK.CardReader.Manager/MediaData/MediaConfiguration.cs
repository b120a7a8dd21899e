using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// Contract-side counterpart of ManagerMediaConfiguration; MediaConfigurationWrapper converts
    /// between the two.
    /// </summary>
    internal class MediaConfiguration : IMediaConfiguration
    {
        /// A media type name: e.i. "eNC3d"
        public string MediaTypeName { get; set; }

        /// The MediaType's Parameters
        public IParameterList Parameters { get; set; }

        /// <summary>
        /// A MediaConfiguration constructor
        /// </summary>
        /// <param name="mediaTypeName">A media type name: e.i. "eNC3d"</param>
        /// <param name="parameters">The MediaType's Parameters</param>
        public MediaConfiguration(string mediaTypeName, IParameterList parameters)
        {
            // A null list becomes an empty ParameterList, so Parameters is non-null after
            // construction.
            if (parameters == null)
            {
                parameters = new ParameterList();
            }
            MediaTypeName = mediaTypeName;
            Parameters = parameters;
        }

    }
}
