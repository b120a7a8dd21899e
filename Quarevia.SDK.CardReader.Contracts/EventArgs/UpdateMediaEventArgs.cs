using System;
using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the UpdateMedia response event. It mainly contains the MediaData.
    /// </summary>
    public class UpdateMediaEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        /// MediaInformation used for upate
        /// </summary>
        public IMediaInformation MediaInformation { get; set; }

        /// <summary>
        ///     MediaData for the media that have been updated.
        /// </summary>
        public IMediaDataList MediaDatas { get; set; }
        /// <summary>
        ///     MediaStructure for the media that have been updated.
        /// </summary>
        public IMediaStructureList MediaStructures { get; set; }

        #endregion
    }
}
