using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaTypeData is data used by a module which perform media action
    /// </summary>
    internal class MediaTypeData : IMediaTypeData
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
        public IParameterList Parameters { get; set; }

        public MediaTypeData(string name, int length, IParameterList parameters)
        {
            Name = name;
            Length = length;
            // Null becomes an empty ParameterList, so Parameters is non-null after construction.
            // Length is stored without a range check.
            Parameters = parameters ?? new ParameterList();
        }
    }
}
