// Stand-in for the terminal's access factory (USB serial ports and the NFC controller of the device): there is no
// hardware here, so it hands out the simulated devices that were plugged in under a port type ("Serial", "Nfc")
// and a port name.
using System;
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.Contracts.Access;

namespace Quarevia.Stubs.Devices
{
    public class SimulatedAccessFactory : IAccessFactory
    {
        private readonly Dictionary<string, IAccess> _devices = new Dictionary<string, IAccess>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Plugs a simulated device in on a port; a null port name serves every name of that port type.</summary>
        public void Plug(string accessType, string name, IAccess device)
        {
            _devices[accessType + "/" + name] = device;
        }

        public IAccess Create(string accessType, string name, IParameterList accessParameterList)
        {
            IAccess device;
            if (_devices.TryGetValue(accessType + "/" + name, out device) || _devices.TryGetValue(accessType + "/", out device))
            {
                return device;
            }
            return null;
        }
    }
}
