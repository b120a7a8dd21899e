using System;
using Quarevia.SDK.CardReader.Contracts.Access.MediaAccess;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the media removed event. It mainly contains the MediaAccess removed from the device.
    /// </summary>
    public class MediaRemovedEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     MediaAccess that have been removed from the device.
        /// </summary>
        public IMediaAccess MediaAccess { get; set; }

        #endregion
    }
}
