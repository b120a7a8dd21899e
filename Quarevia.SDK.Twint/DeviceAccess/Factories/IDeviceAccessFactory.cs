namespace Quarevia.SDK.Twint.DeviceAccess.Factories
{
    using Quarevia.SDK.Contracts.Access.DeviceAccess;

    /// <summary>
    ///     Interface IDeviceAccessFactory
    /// </summary>
    public interface IDeviceAccessFactory
    {
        /// <summary>
        /// create device access.
        /// </summary>
        /// <param name="portType">type of device, eg: "Twint.BeaconSerial" for beacon on serial port.</param>
        /// <param name="name">Name of the device.</param>
        /// <param name="portName">the port name which device should be accessed by.</param>
        /// <returns>The device access from given parameters.</returns>
        IDeviceAccess Create(string portType, string name, string portName);
    }
}
