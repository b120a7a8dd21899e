using System;

namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Parameters of device command
    /// </summary>
    public class DeviceCommandParameters : IDeviceCommandParameters
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="commandToExecute">Method to execute</param>
        /// <param name="commandExecuted">Method executed</param>
        /// <param name="state">State of command</param>
        /// <param name="arg">extended parameter</param>
        public DeviceCommandParameters(CommandEventHandler commandToExecute,CommandEventHandler commandExecuted, DeviceCommandState state, params int[] arg)
        {
            CommandToExecute = commandToExecute;
            CommandExecuted = commandExecuted;
            State = state;
            // The switch reads State after it is assigned. Delayed requires exactly one extra int,
            // which becomes DelayBetweenTwoCommands; every other state rejects any extra value.
            switch (State)
            {
                case DeviceCommandState.Delayed:
                    // With params, the array is null only when a caller passes null explicitly.
                    if (arg == null)
                        throw new ArgumentNullException();
                    if (arg.Length != 1)
                        throw new ArgumentException("Extended parameter expected 1, " + arg.Length + " received");
                    // The delay is not range-checked, so zero or negative values are stored as
                    // given.
                    DelayBetweenTwoCommands = arg[0];
                    break;
                default:
                    // A call without extra arguments yields an empty array, and an explicit null
                    // is also accepted here.
                    if (arg != null && arg.Length != 0)
                        throw new ArgumentException("Extended parameter expected 0, " + arg.Length + " received");
                    break;
            }
        }

        #region Implementation of IDeviceCommand

        /// <summary>
        /// Device command manager
        /// </summary>
        public IDeviceCommandManager DeviceCommandManager { get; set; }

        /// <summary>
        /// Method to execute
        /// </summary>
        public CommandEventHandler CommandToExecute { get; set; }

        /// <summary>
        /// Method executed
        /// </summary>
        public CommandEventHandler CommandExecuted { get; set; }

        /// <summary>
        /// State of command
        /// </summary>
        public DeviceCommandState State { get; set; }

        /// <summary>
        /// Delay between two command for delayed command only
        /// </summary>
        public int DelayBetweenTwoCommands { get; set; }

        #endregion
    }
}
