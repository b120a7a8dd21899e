using System;

namespace Quarevia.SDK.Commons.EventArgs
{
    /// <summary>
    /// Arguments for events about cable state change, such as <see cref="DeviceAccessChangedEventHandler"/>
    /// </summary>
    public class DeviceAccessChangedEventArgs : System.EventArgs
    {
        public string DeviceAccessName { get; set; }

        public string DeviceAccessType { get; set; }
    }
}
