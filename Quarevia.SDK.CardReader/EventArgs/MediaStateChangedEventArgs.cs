namespace Quarevia.SDK.CardReader.EventArgs
{
    using Quarevia.SDK.CardReader.MediaData;

    /// <summary>
    /// The card state change event argument class.
    /// </summary>
    public class MediaStateChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the MediaState.
        /// </summary>
        public MediaState MediaState
        {
            // Set independently of MediaInformation; nothing here makes sure both describe the
            // same medium.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the MediaInformation.
        /// </summary>
        public IMediaInformation MediaInformation
        {
            get;
            set;
        }
    }
}
