using System;
using Quarevia.SDK.CardReader.Contracts.MediaData;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the media state changed event. It contains the MediaState and the MediaInformation.
    /// </summary>
    public class MediaStateChangedEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     MediaState for the associated media
        /// </summary>
        public MediaState MediaState { get; set; }

        /// <summary>
        ///     MediaInformation the media concerned by the event.
        /// </summary>
        public IMediaInformation MediaInformation { get; set; }

        #endregion
    }
}
