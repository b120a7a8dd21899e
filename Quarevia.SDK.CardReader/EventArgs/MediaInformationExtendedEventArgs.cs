namespace Quarevia.SDK.CardReader.EventArgs
{
    using System;
    
    using Quarevia.SDK.CardReader.MediaInformation;
    using Quarevia.SDK.CardReader.Utils;

    /// <summary>
    /// MediaInformationExtended event argument class.
    /// </summary>
    public class MediaInformationExtendedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets request form the media information extended.
        /// </summary>
        public IMediaInformationRequest Request
        {
            // Carries the request that produced Data, so a handler can tell which query the result
            // answers.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets data returned by the request.
        /// </summary>
        public IParameterList Data
        {
            // Null unless assigned; nothing here checks its contents against Request.
            get;
            set;
        }
    }
}
