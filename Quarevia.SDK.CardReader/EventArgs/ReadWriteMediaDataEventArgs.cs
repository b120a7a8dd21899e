namespace Quarevia.SDK.CardReader.EventArgs
{
    using System;

    using Quarevia.SDK.CardReader.MediaData;

    /// <summary>
    /// ReadWriteMedia event argument class.
    /// </summary>
    public class ReadWriteMediaDataEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the MediaInformation.
        /// </summary>
        public IMediaInformation MediaInformation
        {
            // Unlike UpdateMediaEventArgs, this has no media structures. Converting to the manager
            // side supplies an empty list.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the media data.
        /// </summary>
        public IMediaDataList MediaDatas
        {
            get;
            set;
        }
    }
}
