// Stand-in for a device on a USB serial port (the terminal's serial driver): what the program writes goes to the
// simulated device, what the device answers is queued and read back with the port's read timeout.
using System;
using System.Collections.Generic;
using System.Threading;
using Quarevia.SDK.Contracts.Access.DeviceAccess;

namespace Quarevia.Stubs.Devices
{
    public abstract class SimulatedSerialDevice : IDeviceAccess
    {
        private readonly Queue<byte> _output = new Queue<byte>();

        public string Name { get; set; }

        private const int BaudRate = 38400;

        public int ReadTimeout { get; set; } = 1000;

        public int WriteTimeout { get; set; } = 1000;

        public bool IsOpen { get; private set; }

        public virtual void Open()
        {
            IsOpen = true;
        }

        public virtual void Close()
        {
            IsOpen = false;
        }

        /// <summary>Returns what the device has sent, or an empty array when it sent nothing within the read timeout.</summary>
        public byte[] ReadData()
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            lock (_output)
            {
                var deadline = DateTime.UtcNow.AddMilliseconds(ReadTimeout);
                while (_output.Count == 0)
                {
                    var left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_output, left))
                    {
                        return new byte[0];
                    }
                }
                var data = _output.ToArray();
                _output.Clear();
                return data;
            }
        }

        public void WriteData(byte[] data)
        {
            if (!IsOpen)
            {
                throw new InvalidOperationException("The port is closed.");
            }
            // the bytes take their time on the line
            Thread.Sleep(Math.Max(1, data.Length * 10 * 1000 / BaudRate));
            Receive(data);
        }

        /// <summary>Queues bytes that the device sends to the program.</summary>
        protected void Send(byte[] data)
        {
            lock (_output)
            {
                foreach (var b in data)
                {
                    _output.Enqueue(b);
                }
                Monitor.PulseAll(_output);
            }
        }

        /// <summary>Handles the bytes that the program wrote to the device.</summary>
        protected abstract void Receive(byte[] data);
    }
}
