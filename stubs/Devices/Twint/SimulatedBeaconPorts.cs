// Stand-in for the terminal's USB serial ports as the Twint SDK reaches them (its IDeviceAccessFactory and the
// IDeviceAccessMonitor that names the plugged ports): hands out the simulated beacons plugged in on a port name.
using System;
using System.Collections.Generic;
using System.Linq;
using Quarevia.SDK.Commons.EventArgs;
using Quarevia.SDK.Contracts.Access.DeviceAccess;
using Quarevia.SDK.Contracts.DeviceAccess;
using Quarevia.SDK.Twint.DeviceAccess.Factories;

namespace Quarevia.Stubs.Devices.Twint
{
    public class SimulatedBeaconPorts : IDeviceAccessFactory, IDeviceAccessMonitor
    {
        private const string PortType = "Serial";

        private readonly Dictionary<string, IDeviceAccess> _ports = new Dictionary<string, IDeviceAccess>(StringComparer.OrdinalIgnoreCase);

        public event DeviceAccessChangedEventHandler DeviceAccessPlugged;

        public event DeviceAccessChangedEventHandler DeviceAccessUnplugged;

        /// <summary>Plugs a simulated device in on a serial port.</summary>
        public void Plug(string portName, IDeviceAccess device)
        {
            device.Name = portName;
            _ports[portName] = device;
            DeviceAccessPlugged?.Invoke(this, new DeviceAccessChangedEventArgs { DeviceAccessName = portName, DeviceAccessType = PortType });
        }

        public string[] GetDeviceAccessNames(string deviceAccessType)
        {
            return deviceAccessType == null || deviceAccessType == PortType ? _ports.Keys.ToArray() : new string[0];
        }

        public IDeviceAccess Create(string portType, string name, string portName)
        {
            if (portType != PortType || !_ports.ContainsKey(portName))
            {
                throw new ArgumentException("No " + portType + " port " + portName + ".");
            }
            return _ports[portName];
        }
    }
}
