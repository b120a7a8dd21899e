namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    using System;

    /// <summary>
    ///     Superbeacon Bootloader Command
    /// </summary>
    public class SblCommand
    {
        /// <summary>
        ///     The max size of data (without Header & Footer).
        /// </summary>
        public static readonly int MemoryBlockSize = 64;

        /// <summary>
        ///     Default command prefix for UART communication.
        /// </summary>
        public static readonly byte CommandPrefix = 0xFE;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SblCommand"/> class.
        /// </summary>
        /// <param name="subsystem">
        ///     The subsystem.
        /// </param>
        /// <param name="command">
        ///     The command.
        /// </param>
        /// <param name="data">
        ///     The data.
        /// </param>
        public SblCommand(SblSubSystemCode subsystem, SblCommandCode command, byte[] data)
        {
            this.SubSystem = subsystem;
            this.Command = command;
            this.Data = data;
        }

        /// <summary>
        ///     Gets or sets matching command code.
        /// </summary>
        public SblCommandCode Command { get; set; }

        /// <summary>
        ///     Gets or sets data aiming to be transmit.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        ///     Gets or sets corresponding sub-system.
        /// </summary>
        public SblSubSystemCode SubSystem { get; set; }

        /// <summary>
        ///     Returns bytes to send to Beacon.
        /// </summary>
        /// <returns>
        ///     The bytes to send.
        /// </returns>
        public byte[] GetBytes()
        {
            byte[] payload = this.GetPayloadBytes();
            // The length byte counts only the payload bytes. It excludes the prefix, subsystem,
            // command and checksum, so a payload has to fit in one byte.
            byte length = (byte)payload.Length;

            // The frame is prefix, length, subsystem, command, payload, checksum. An empty payload
            // gives a 5-byte frame.
            var buffer = new byte[4 + length + 1];
            buffer[0] = CommandPrefix;
            buffer[1] = length;
            buffer[2] = (byte)this.SubSystem;
            buffer[3] = (byte)this.Command;

            Array.Copy(payload, 0, buffer, 4, length);

            // The checksum slot is zero while the XOR runs, so it adds nothing to the sum.
            buffer[buffer.Length - 1] = 0;

            // Calcul du checksum
            var cs = (byte)0;
            // The XOR starts at index 1, so the prefix is left out. For the Enable command, 00 ^
            // 4D ^ 03 = 4E, so the frame is FE 00 4D 03 4E.
            for (var i = 1; i < buffer.Length; i++)
            {
                cs ^= buffer[i];
            }

            buffer[buffer.Length - 1] = cs;

            return buffer;
        }

        /// <summary>
        ///     Gets Bytes to set as data into Bootloader command packet.
        /// </summary>
        /// <returns>
        ///     The bytes to send.
        /// </returns>
        protected virtual byte[] GetPayloadBytes()
        {
            // A null Data is sent as an empty payload with length 0.
            return this.Data ?? new byte[0];
        }
    }
}
