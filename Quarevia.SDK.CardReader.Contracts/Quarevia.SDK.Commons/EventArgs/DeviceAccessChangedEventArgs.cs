/*
 * Carries the name and type of a device access whose availability changed, for use with
 * DeviceAccessChangedEventHandler.
 */
using System;

namespace Quarevia.SDK.Commons.EventArgs
{
    public class DeviceAccessChangedEventArgs : System.EventArgs
    {
        #region Properties

        public string DeviceAccessName { get; set; }

        public string DeviceAccessType { get; set; }

        #endregion
    }
}
