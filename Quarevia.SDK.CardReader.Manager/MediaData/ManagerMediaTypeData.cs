using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaTypeData is data used by a module which perform media action
    /// </summary>
    public class ManagerMediaTypeData
    {
        /// <summary>
        /// Data name. i.e: DESfire
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// File length
        /// </summary>
        public int Length { get; set; }

        /// <summary>
        /// Parameters for media action and only for certain types
        /// </summary>
        public ManagerParameterList Parameters { get; set; }

        /// <summary>
        /// Parameters is stored as given and may be null, whereas MediaTypeData swaps null for an
        /// empty list. Length is not range-checked.
        /// </summary>
        public ManagerMediaTypeData(string name, int length, ManagerParameterList parameters)
        {
            Name = name;
            Length = length;
            Parameters = parameters;
        }
    }
}
