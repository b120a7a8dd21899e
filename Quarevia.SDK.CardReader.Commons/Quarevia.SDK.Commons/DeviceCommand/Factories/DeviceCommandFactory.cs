namespace Quarevia.SDK.Commons.DeviceCommand.Factories
{
    public class DeviceCommandFactory : IDeviceCommandFactory
    {
        /// <summary>
        /// Create a new device command
        /// </summary>
        /// <param name="parameter">Parameter of new device command</param>
        /// <returns>Return the device command</returns>
        public IDeviceCommand GetDeviceCommand(IDeviceCommandParameters parameter)
        {
                // Each call builds a new command and passes the parameter object through
                // unchanged.
                return new DeviceCommand(parameter);
        }
    }
}
