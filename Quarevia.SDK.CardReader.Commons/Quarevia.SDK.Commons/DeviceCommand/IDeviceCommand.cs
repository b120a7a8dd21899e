namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Basic command trigger interface.
    ///
    /// How does it work ?
    /// Once created the command object contain some methods and some events.
    /// The trigger system response to events only when it's executing commands.
    /// When executing a command, the system will demand the method running the program to provide execution either automatically or manually.
    /// 
    /// When a command needs to stop executing it needs to indicate it that it can, by calling SetState(DeviceCommandState.Disabled);
    /// </summary>
    public interface IDeviceCommand
    {
        ///<summary>
        /// Events that will be sent only if this command and the manager are made always to execute.
        ///</summary>
        event CommandEventHandler CommandToExecute;

        ///<summary>
        /// Events that will be sent only if this command and the manager are made always to execute.
        ///</summary>
        event CommandEventHandler CommandExecuted;

        ///<summary>
        /// Manage the state of this device.
        ///</summary>
        DeviceCommandState State { get; }


        /// <summary>
        /// Execute commands once
        /// </summary>
        void ExecuteNewCommand(params object[] arg);

        /// <summary>
        /// Set the state of this trigger.
        /// </summary>
        void SetState(DeviceCommandState state, params int[] arg);

        /// <summary>
        /// Internal method that will execute commands , this method is called by DeviceCommandManager only!!!!!
        /// Computes in same time as our code all events for this command before calling the next
        /// Note it needs to be over after some time, so in a thread or from our commands list whatsoever
        /// it doesn't matter.
        /// </summary>
        int ExecuteCommandInThread();
    }
}
