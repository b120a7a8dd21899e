using System;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the GetMediaInformationExtended response event. It contains the requested data.
    /// </summary>
    public class MediaInformationExtendedEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        /// Original Request
        /// </summary>
        public IMediaInformationRequest Request { get; set; }
        /// <summary>Requested data</summary>
        public IParameterList Data { get; set; }

        #endregion
    }
}
