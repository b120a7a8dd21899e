using Quarevia.SDK.Commons.EventArgs;

namespace Quarevia.SDK.Contracts.DeviceAccess
{
    public interface IDeviceAccessMonitor
    {
        /// <summary>
        /// Get names of all device accesses of a given type.
        /// </summary>
        /// <param name="deviceAccessType">type of device access</param>
        /// <returns>Device Accesses names</returns>
        string[] GetDeviceAccessNames(string deviceAccessType);

        /// <summary>
        /// Triggered when a device access is plugged
        /// </summary>
        event DeviceAccessChangedEventHandler DeviceAccessPlugged;

        /// <summary>
        /// Triggered when a device access is unplugged.
        /// </summary>
        event DeviceAccessChangedEventHandler DeviceAccessUnplugged;
    }
}
