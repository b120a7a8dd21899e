namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Shared input of IDeviceCommandFactory.GetDeviceCommand and
    /// IDeviceCommandManager.CreateNewCommand. State is the starting state, so leaving it unset
    /// starts the command Disabled because Disabled is zero.
    /// </summary>
    public interface IDeviceCommandParameters
    {
        /// <summary>
        /// Get set the manager
        /// </summary>
        IDeviceCommandManager DeviceCommandManager { get; set; }

        /// <summary>
        /// Events that will be sent only if this command and the manager are made always to execute.
        /// </summary>
        CommandEventHandler CommandToExecute { get; set; }

        /// <summary>
        /// Events that will be sent only if this command and the manager are made always to execute.
        /// </summary>
        CommandEventHandler CommandExecuted { get; set; }

        /// <summary>
        /// We can setup the state initially with commands factories parameters.
        /// </summary>
        DeviceCommandState State { get; set; }

        /// <summary>
        /// Delay between two commands.
        /// </summary>
        int DelayBetweenTwoCommands { get; set; }

    }
}
