namespace Quarevia.SDK.Commons.DeviceCommand.Factories
{
    /// <summary>
    /// Factory for IDeviceCommandParameters
    /// </summary>
    public class DeviceCommandParametersFactory : IDeviceCommandParametersFactory
    {
        /// <summary>
        /// Create DeviceCommandParameters
        /// </summary>
        /// <param name="commandToExecute">Method to execute</param>
        /// <param name="commandExecuted">Method executed</param>
        /// <param name="state">State of command</param>
        /// <param name="arg">extended parameter</param>
        /// <returns>IDeviceCommandParameters</returns>
        public IDeviceCommandParameters Create(CommandEventHandler commandToExecute, CommandEventHandler commandExecuted,
            DeviceCommandState state, params int[] arg)
        {
            // The argument count is checked against the state in the DeviceCommandParameters
            // constructor. A wrong count throws ArgumentException, and a null array with Delayed
            // throws ArgumentNullException.
            return new DeviceCommandParameters(commandToExecute, commandExecuted, state, arg);
        }
    }
}
