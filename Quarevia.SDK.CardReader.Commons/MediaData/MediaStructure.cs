using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    /// <summary>
    /// Represents a structure motif that will describe a structure to create on a given medium
    /// </summary>
    public class MediaStructure : IMediaStructure
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of structure motif</param>
        /// <param name="action">Action which will be made with this structure motif</param>
        /// <param name="mediaTypeStructures">List of structure which will be made</param>
        public MediaStructure(string name, MediaStructureAction action, IMediaTypeStructureList mediaTypeStructures, MediaActionStatus status)
        {
            // All four values are stored as given. There are no null checks and no copy of the
            // list.
            Name = name;
            Action = action;
            Status = status;
            MediaTypeStructures = mediaTypeStructures;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of structure motif</param>
        /// <param name="action">Action which will be made with this structure motif</param>
        /// <param name="mediaTypeStructures">List of structure which will be made</param>
        public MediaStructure(string name, MediaStructureAction action, IMediaTypeStructureList mediaTypeStructures)
            :this(name, action, mediaTypeStructures, MediaActionStatus.NoError)
        {
            
        }

        /// <summary>
        /// Name of structure motif
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Action which will be made with this structure motif
        /// </summary>
        public MediaStructureAction Action { get; set; }

        /// <summary>
        /// Status of media action structure
        /// </summary>
        public MediaActionStatus Status { get; set; }

        /// <summary>
        /// List of structure which will be made
        /// </summary>
        public IMediaTypeStructureList MediaTypeStructures { get; set; }

        /// <summary>
        /// The list's own ToString text is followed directly by "Status = ". A null name or list
        /// appends nothing. For example: "Media structure: N, Action = A, &lt;list text&gt;Status =
        /// NoError".
        /// </summary>
        public override string ToString()
        {
            return "Media structure: " + Name + ", Action = " + Action
                + ", " + MediaTypeStructures 
                + "Status = " + Status;
        }
    }
}
