namespace Quarevia.SDK.CardReader.EventArgs
{
    using System;

    using Quarevia.SDK.CardReader.MediaData;

    /// <summary>
    /// UpdateMedia event argument class.
    /// </summary>
    public class UpdateMediaEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the MediaInformation.
        /// </summary>
        public IMediaInformation MediaInformation
        {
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

        /// <summary>
        /// Gets or sets the media structures.
        /// </summary>
        public IMediaStructureList MediaStructures
        {
            // ReadWriteMediaDataEventArgs has no structures, so converting through it loses this
            // list.
            get;
            set;
        }
    }
}
