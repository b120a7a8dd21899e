using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Command controller
    /// </summary>
    public class DeviceCommandManager : IDeviceCommandManager
    {
        #region Private
        /// <summary>
        /// Command's list
        /// </summary>
        private readonly IList<IDeviceCommand> _commandList = new List<IDeviceCommand>();

        /// <summary>
        /// Event to wake up the thread
        /// </summary>
        private readonly AutoResetEvent _threadEvent;

        /// <summary>
        /// To test if thread to terminate
        /// </summary>
        private bool _threadTerminated;

        /// <summary>
        /// To manage event in thread
        /// </summary>
        private Task _threadForCommand;

        /// <summary>
        /// Name of thread
        /// </summary>
        private string _threadName;
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceCommandManager()
        {
            // Created signalled, so the first wait of the loop returns at once.
            _threadEvent = new AutoResetEvent(true);
        }

        /// <summary>
        /// Create a new command which could be delayed and could be manage
        /// </summary>
        /// <param name="parameter">Parameters of the command (commands, parameters, state, ...)</param>
        /// <returns>Return a command</returns>
        public IDeviceCommand CreateNewCommand(IDeviceCommandParameters parameter)
        {
            // This sets the manager on the caller's parameter object.
            parameter.DeviceCommandManager = this;
            var resultCommand = new DeviceCommand(parameter);
            // This is the same lock the loop holds during a pass, so adding or removing a command
            // waits for the current pass to end.
            Monitor.Enter(this);
            try
            {
                _commandList.Add(resultCommand);
            }
            finally
            {
                Monitor.Exit(this);
            }
            return resultCommand;
        }

        /// <summary>
        /// Delete a command manage by the manager
        /// </summary>
        /// <param name="commandToDelete">command to delete</param>
        public void DeleteCommand(IDeviceCommand commandToDelete)
        {
            if (commandToDelete == null)
                throw new ArgumentNullException();
            Monitor.Enter(this);
            try
            {
                _commandList.Remove(commandToDelete);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Start the command manager for thread
        /// </summary>
        public void Start()
        {

            if (_threadForCommand != null)
                return;
            _threadTerminated = false;
            _threadForCommand = new Task(ManageCommandList);
            // The loop runs as a task on the thread pool, not on a dedicated thread.
            _threadForCommand.Start();
        }

        /// <summary>
        /// end the command manager for thread
        /// </summary>
        public void Finish()
        {
            if (_threadForCommand == null)
                return;
            // The loop stops after its current pass. Finish returns without waiting for it, and
            // clearing the task lets Start create a new one.
            _threadTerminated = true;
            _threadEvent.Set();
            _threadForCommand = null;
        }

        /// <summary>
        /// Unlock command in thread
        /// </summary>
        public void UnlockThread()
        {
            // Set comes before Start so that a running loop wakes up. Because Start runs here,
            // asking a command also restarts a manager stopped by Finish.
            _threadEvent.Set();
            Start();
        }

        /// <summary>
        /// Name of thread
        /// </summary>
        public string Name 
        {
            get 
            {
                return _threadName;
            }

            set 
            {
                if (_threadName != value) 
                {
                    _threadName = value;
                }
            }
        }


        /// <summary>
        /// Thread for command manager
        /// </summary>
        public void ManageCommandList()
        {
            var timeMil = 0;
            while (_threadTerminated == false)
            {
                // timeMil is the smallest delay returned by the last pass. int.MaxValue waits up
                // to about 24.8 days, unless Set is called first.
                _threadEvent.WaitOne(timeMil);
                // A Set that arrives between the wait and this Reset is dropped. This does no
                // harm, since the pass that follows sees every command queued before it.
                _threadEvent.Reset();

                Monitor.Enter(this);
                try
                {
                    // Each pass starts at int.MaxValue and keeps the minimum. A 0 makes the next
                    // pass run immediately.
                    timeMil = int.MaxValue;
                    for (var i = 0; i < _commandList.Count; i++)
                    {
                        // Commands run in list order, on the loop task, while the manager lock is
                        // held.
                        var currentMilliSeconds = _commandList[i].ExecuteCommandInThread();
                        if (currentMilliSeconds < timeMil)
                        {
                            timeMil = currentMilliSeconds;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }
    }
}
