using System;
using Quarevia.SDK.CardReader.Contracts.Access.MediaAccess;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Event arguments for the media added event. It mainly contains the MediaAccess obtained from the device.
    /// </summary>
    public class MediaAddedEventArgs : System.EventArgs
    {
        #region Properties

        /// <summary>
        ///     MediaAccess that have been added to the device.
        /// </summary>
        public IMediaAccess MediaAccess { get; set; }

        #endregion
    }
}
