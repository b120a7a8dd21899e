using Quarevia.SDK.Commons.EventArgs;

namespace Quarevia.SDK.Contracts.DeviceAccess
{
    /// <summary>
    /// This interface defines the behavior of a Generic Device Access Monitor. 
    /// This monitor informs when a Device Access comes online or when a Device Access is offline.
    /// </summary> 
    public interface IDeviceAccessMonitor
    {
        /// <summary>
        /// Gets the device access names.
        /// </summary>
        /// <param name="deviceAccessType">Device access type to filter the request (null means all).</param>
        /// <returns>Get current all present device access.</returns>
        string[] GetDeviceAccessNames(string deviceAccessType);

        /// <summary>
        /// Register an event that will fire whenever a device access will be plugged.
        /// </summary>
        event DeviceAccessChangedEventHandler DeviceAccessPlugged;

        /// <summary>
        /// Register an event that will fire whenever a device access will be unplugged.
        /// </summary>
        event DeviceAccessChangedEventHandler DeviceAccessUnplugged;
    }
}
