using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// A MediaStructure contains the Structure  (i.e. organisation).
    /// </summary>
    internal class MediaStructure : IMediaStructure
    {
        /// <summary>
        /// Structure Name
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Action to do.
        /// </summary>
        public MediaStructureAction Action { get; set; }

        /// <summary>
        /// The result of the action (IMediaChipCardStatus).
        /// </summary>
        public MediaActionStatus Status { get; set; }

        /// <summary>
        /// Media type Structure ordered as following:
        /// 1st file type data,
        /// n following file type data
        /// </summary>
        public IMediaTypeStructureList MediaTypeStructures { get; set; }

        /// <summary>
        /// Initializes a new instance of the MediaStructure
        /// </summary>
        /// <param name="name">Structure Name</param>
        /// <param name="action">Action to do</param>
        /// <param name="mediaTypeStructures">Media type Structure ordered as following:
        /// 1st file type data,
        /// n following file type data</param>
        /// <param name="status">The result of the action (IMediaChipCardStatus)</param>
        internal MediaStructure(string name, MediaStructureAction action, IMediaTypeStructureList mediaTypeStructures, MediaActionStatus status)
        {
            // No argument is defaulted: a null name or structure list is kept. The public
            // constructor passes NoError, so Status reads NoError until a result is assigned.
            Name = name;
            Action = action;
            Status = status;
            MediaTypeStructures = mediaTypeStructures;
        }

        // MediaStructure constructor
        /// <summary>
        /// MediaStructure constructor
        /// </summary>
        /// <param name="name">Structure Name</param>
        /// <param name="action">Action to do</param>
        /// <param name="mediaTypeStructures">Media type Structure ordered as following:
        /// 1st file type data,
        /// n following file type data</param>
        public MediaStructure(string name, MediaStructureAction action, IMediaTypeStructureList mediaTypeStructures)
            : this (name, action, mediaTypeStructures, MediaActionStatus.NoError){}

        /// <summary>
        /// A null Name or list becomes empty text in the concatenation, and enum values print by
        /// member name. The list's own ToString sits between the action and the status.
        /// </summary>
        public override string ToString()
        {
            // Example: Name "Main" with Status NoError gives "Media structure: Main, Action =
            // <action>, <list text>Status = NoError".
            return "Media structure: " + Name + ", Action = " + Action + ", " +
                   MediaTypeStructures + "Status = " + Status;
        }
    }
}
