using System;
using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the GetMediaInformation response event. It contains the MediaInformation.
    /// </summary>
    public class MediaInformationEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     MediaInformation that have been updated or create.
        /// </summary>
        public IMediaInformation MediaInformation { get; set; }

        #endregion
    }
}
