using System;
using System.Collections.Generic;

namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Command executed by the thread of a DeviceCommandManager: when asked (ExecuteNewCommand),
    /// at each pass of the manager (Always) or after each delay (Delayed).
    /// CommandExecuted follows only the commands asked; the automatic ones get the parameters of the last command asked.
    /// </summary>
    public class DeviceCommand : IDeviceCommand
    {
        #region Private
        /// <summary>
        /// Manager which executes this command
        /// </summary>
        private readonly IDeviceCommandManager _deviceCommandManager;

        /// <summary>
        /// Parameters of the commands asked and not yet executed
        /// </summary>
        private readonly Queue<object[]> _commandsAsked = new Queue<object[]>();

        /// <summary>
        /// Parameters of the last command asked, given again to the automatic commands (Always, Delayed)
        /// </summary>
        private object[] _lastCommandAsked;

        /// <summary>
        /// Delay between two commands (Delayed state only)
        /// </summary>
        private int _delayBetweenTwoCommands;

        /// <summary>
        /// Tick of the next automatic command (Delayed state only)
        /// </summary>
        private int _nextCommandTick;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter">Parameters of the command (commands, manager, state, delay)</param>
        public DeviceCommand(IDeviceCommandParameters parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter");
            _deviceCommandManager = parameter.DeviceCommandManager;
            if (parameter.CommandToExecute != null)
                CommandToExecute += parameter.CommandToExecute;
            if (parameter.CommandExecuted != null)
                CommandExecuted += parameter.CommandExecuted;
            State = parameter.State;
            _delayBetweenTwoCommands = parameter.DelayBetweenTwoCommands;
            // In the Delayed state, the first automatic run comes one full delay after
            // construction.
            _nextCommandTick = Environment.TickCount + _delayBetweenTwoCommands;
        }

        #region Implementation of IDeviceCommand

        /// <summary>
        /// Command to execute
        /// </summary>
        public event CommandEventHandler CommandToExecute;

        /// <summary>
        /// Called once a command asked has been executed
        /// </summary>
        public event CommandEventHandler CommandExecuted;

        /// <summary>
        /// State of the command
        /// </summary>
        public DeviceCommandState State { get; private set; }

        /// <summary>
        /// Ask the execution of the command once with these parameters
        /// </summary>
        /// <param name="arg">Parameters of the command</param>
        public void ExecuteNewCommand(params object[] arg)
        {
            // This lock guards the queue, State, the delay and the tick. ExecuteCommandInThread
            // reads them under the same lock.
            lock (_commandsAsked)
            {
                _commandsAsked.Enqueue(arg);
            }
            // This wakes the manager thread, and starts it if it is not running. With no manager,
            // the queued command waits until something calls ExecuteCommandInThread.
            if (_deviceCommandManager != null)
                _deviceCommandManager.UnlockThread();
        }

        /// <summary>
        /// Set the state of the command
        /// </summary>
        /// <param name="state">New state</param>
        /// <param name="arg">Delay between two commands for the Delayed state</param>
        public void SetState(DeviceCommandState state, params int[] arg)
        {
            // The delay is read through DeviceCommandParameters, so arg is interpreted the same
            // way as in the constructor.
            var delay = new DeviceCommandParameters(null, null, state, arg).DelayBetweenTwoCommands;
            lock (_commandsAsked)
            {
                State = state;
                _delayBetweenTwoCommands = delay;
                // The delay restarts from now whenever the state changes.
                _nextCommandTick = Environment.TickCount + delay;
            }
            if (_deviceCommandManager != null)
                _deviceCommandManager.UnlockThread();
        }

        /// <summary>
        /// Execute the command if it is asked or due
        /// </summary>
        /// <returns>Milliseconds before the command needs to be executed again (int.MaxValue: not before it is asked)</returns>
        public int ExecuteCommandInThread()
        {
            object[] arg;
            bool asked;
            // The decision and the dequeue happen under the lock. The handlers run outside it, so
            // other threads calling ExecuteNewCommand or SetState do not wait for a handler.
            lock (_commandsAsked)
            {
                var delay = GetDelayBeforeNextCommand();
                if (delay != 0)
                    return delay;
                asked = _commandsAsked.Count != 0;
                // At most one asked command is taken per call. Any left in the queue keep the
                // delay at 0, so the manager calls again at once.
                if (asked)
                    _lastCommandAsked = _commandsAsked.Dequeue();
                // Automatic runs reuse the parameters of the last asked command. Before any
                // command has been asked, they get null.
                arg = _lastCommandAsked;
                // Every execution, asked or automatic, pushes the next Delayed run a full delay
                // away.
                _nextCommandTick = Environment.TickCount + _delayBetweenTwoCommands;
            }

            var e = new CommandEventArgs { Parameter = arg };
            // Local copies make sure an unsubscription between the null test and the call cannot
            // leave a null delegate.
            var commandToExecute = CommandToExecute;
            if (commandToExecute != null)
                commandToExecute(this, e);
            var commandExecuted = CommandExecuted;
            if (asked && commandExecuted != null)
                commandExecuted(this, e);

            lock (_commandsAsked)
            {
                // The delay is recomputed because the handlers may have queued commands or changed
                // the state.
                return GetDelayBeforeNextCommand();
            }
        }

        #endregion

        /// <summary>
        /// Milliseconds before the next execution: 0 when a command is asked or due
        /// </summary>
        private int GetDelayBeforeNextCommand()
        {
            // Disabled wins even over asked commands: they stay queued until the state changes.
            if (State == DeviceCommandState.Disabled)
                return int.MaxValue;
            if (_commandsAsked.Count != 0 || State == DeviceCommandState.Always)
                return 0;
            // Any state other than Always and Delayed runs only when a command is asked.
            if (State != DeviceCommandState.Delayed)
                return int.MaxValue;
            // TickCount wraps around, so the difference is taken unchecked. With the tick at
            // int.MinValue + 100 and the time at int.MaxValue - 50, the difference is still 151.
            var delay = unchecked(_nextCommandTick - Environment.TickCount);
            return delay > 0 ? delay : 0;
        }
    }
}
