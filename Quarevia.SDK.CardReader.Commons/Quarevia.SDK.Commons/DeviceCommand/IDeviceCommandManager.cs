namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// This is the basic command trigger interface that allows to create new Execute Command.
    /// </summary>
    public interface IDeviceCommandManager
    {
        /// <summary>
        /// This method create a new command that is manage by the command manager. One command can be deleted. 
        /// </summary>
        IDeviceCommand CreateNewCommand(IDeviceCommandParameters parameter);

        /// <summary>
        /// This method delete a command that was created by this command manager.
        /// </summary>
        void DeleteCommand(IDeviceCommand commandToDelete);

        /// <summary>
        /// This method stop and finish every command in this Manager command. Closing and cleaning up every command that could be executing some command and stop executing.
        /// </summary>
        void Finish();

        /// <summary>
        /// This method allows to unlock execution manually if needed.
        /// </summary>
        void UnlockThread();

        /// <summary>
        /// Get set the name of this manager.
        /// </summary>
        string Name { get; set; }

    }
}
