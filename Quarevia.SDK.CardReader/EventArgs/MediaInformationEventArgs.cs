namespace Quarevia.SDK.CardReader.EventArgs
{
    using System;

    using Quarevia.SDK.CardReader.MediaData;

    /// <summary>
    /// MediaInformation event argument class.
    /// </summary>
    public class MediaInformationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets media information.
        /// </summary>
        public IMediaInformation MediaInformation
        {
            // No default value, so it is null unless the raiser assigns it.
            get;
            set;
        }
    }
}
