/*
 * Lets a test script a device conversation with no hardware: the port starts open, Open and Close
 * only flip IsOpen, and the timeouts are stored but not read.
 */
using System.Collections.Generic;
using Quarevia.SDK.Contracts.Access.DeviceAccess;

namespace Quarevia.Tests
{
    /// <summary>A port that records the frames written and hands out the queued replies, one per read.</summary>
    internal class ScriptedPort : IDeviceAccess
    {
        public ScriptedPort(params byte[][] replies)
        {
            // Replies are handed out in the order they were passed to the constructor.
            Replies = new Queue<byte[]>(replies);
        }

        public Queue<byte[]> Replies { get; }
        /// <summary>
        /// Keeps the written arrays themselves, in write order, for the test to inspect.
        /// </summary>
        public List<byte[]> Written { get; } = new List<byte[]>();
        public string Name { get; set; } = "COM1";
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }
        public bool IsOpen { get; private set; } = true;
        public void Open() { IsOpen = true; }
        public void Close() { IsOpen = false; }
        public void WriteData(byte[] data) { Written.Add(data); }
        /// <summary>
        /// Once the script runs out, reads return an empty array rather than blocking or throwing.
        /// </summary>
        public byte[] ReadData() { return Replies.Count > 0 ? Replies.Dequeue() : new byte[0]; }
    }
}
