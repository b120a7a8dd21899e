namespace Quarevia.SDK.CardReader.Manager.MediaData
{
    /// <summary>
    /// A MediaStructure contains the Structure  (i.e. organisation).
    /// </summary>
    public class ManagerMediaStructure
    {
        /// <summary>
        /// Structure Name
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Action to do.
        /// </summary>
        public ManagerMediaStructureAction Action { get; set; }

        /// <summary>
        /// The result of the action (SDKMediaChipCardStatus).
        /// </summary>
        public ManagerMediaActionStatus Status { get; set; }

        /// <summary>
        /// Media type Structure ordered as following:
        /// 1st file type data,
        /// n following file type data
        /// </summary>
        public ManagerMediaTypeStructureList MediaTypeStructures { get; set; }

        /// <summary>
        /// Initializes a new instance of the MediaStructure
        /// </summary>
        /// <param name="name">Structure Name</param>
        /// <param name="action">Action to do</param>
        /// <param name="mediaTypeStructures">Media type Structure ordered as following:
        /// 1st file type data,
        /// n following file type data</param>
        /// <param name="status">The result of the action (SDKMediaChipCardStatus)</param>
        public ManagerMediaStructure(string name, ManagerMediaStructureAction action, ManagerMediaTypeStructureList mediaTypeStructures, ManagerMediaActionStatus status)
        {
            // No argument is defaulted here: a null name or structure list is kept as given. The
            // shorter constructor reaches this one with Status NoError, so a structure built
            // without a status reads as NoError until a result is assigned.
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
        public ManagerMediaStructure(string name, ManagerMediaStructureAction action, ManagerMediaTypeStructureList mediaTypeStructures)
            : this (name, action, mediaTypeStructures, ManagerMediaActionStatus.NoError){}
    }
}
