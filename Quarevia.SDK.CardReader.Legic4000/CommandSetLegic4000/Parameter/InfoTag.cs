using Quarevia.SDK.CardReader.Commons.Structure;

namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Base type of InfoTag1, InfoTag2 and InfoTag3; GetInfo returns its result through this type.
    /// </summary>
    public class InfoTag
    {
        /// <summary>
        /// InfoTag constructor
        /// </summary>
        public InfoTag()
        {
            //nothing to do
        }
    }
}
