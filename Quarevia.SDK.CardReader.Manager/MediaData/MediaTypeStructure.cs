using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// MediaTypeStructure is a part of a MediaStructure (file or equivalent)
    /// </summary>
    internal class MediaTypeStructure : IMediaTypeStructure
    {
        /// <summary>
        /// Structure name, i.e.: DESfire, eNC4k
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Media binary Sata
        /// </summary>
        public byte[] StructureData { get; set; }

        /// <summary>
        /// Parameters for media action and only for certain type
        /// </summary>
        public IParameterList Parameters { get; set; }

        /// <summary>
        /// MediaTypeStructure constructor.
        /// </summary>
        /// <param name="name">Structure name, i.e.: DESfire, eNC4k</param>
        /// <param name="structureData">Media binary Data</param>
        /// <param name="parameters">Parameters for media action and only for certain type</param>
        public MediaTypeStructure(string name, byte[] structureData, IParameterList parameters)
        {
            // The byte array is kept by reference, not copied, so later changes by the caller show
            // through StructureData. Parameters is not defaulted and may be null.
            Name = name;
            StructureData = structureData;
            Parameters = parameters;
        }
    }
}
