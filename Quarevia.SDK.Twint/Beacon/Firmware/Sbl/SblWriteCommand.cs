namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    using System;

    /// <summary>
    ///     The sbl write command.
    /// </summary>
    public sealed class SblWriteCommand : SblCommand
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblWriteCommand"/> class.
        /// </summary>
        /// <param name="addr">
        ///     The addr.
        /// </param>
        /// <param name="data">
        ///     The data.
        /// </param>
        public SblWriteCommand(uint addr, byte[] data)
            : base(SblSubSystemCode.BootLoader, SblCommandCode.Write, data)
        {
            this.Address = addr;
        }

        /// <summary>
        ///     Gets or sets the address to write.
        /// </summary>
        public uint Address { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetPayloadBytes()
        {
            // A null Data still produces a frame carrying only the two address bytes.
            var payload = this.Data ?? new byte[0];
            var pack = new byte[2 + payload.Length];
            // The byte address is sent as a word index, low byte first, ahead of the data. 0x0100
            // becomes 0x0040, sent as 40 00 followed by the data.
            var address = this.Address >> 2;
            pack[0] = (byte)address;
            pack[1] = (byte)(address >> 8);

            Array.Copy(payload, 0, pack, 2, payload.Length);

            return pack;
        }
    }
}
