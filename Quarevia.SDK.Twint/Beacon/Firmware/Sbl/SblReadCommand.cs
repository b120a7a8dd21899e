namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    /// <summary>
    ///     The sbl read command.
    /// </summary>
    public sealed class SblReadCommand : SblCommand
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblReadCommand"/> class.
        /// </summary>
        /// <param name="addr">
        ///     The addr.
        /// </param>
        public SblReadCommand(uint addr)
            : base(SblSubSystemCode.BootLoader, SblCommandCode.Read, new byte[0])
        {
            this.Address = addr;
        }

        /// <summary>
        ///     Gets or sets the address to read.
        /// </summary>
        public uint Address { get; set; }

        /// <inheritdoc/>
        protected override byte[] GetPayloadBytes()
        {
            var address = new byte[2];
            // The address goes out as a 16-bit word index, low byte first. Byte address 0x1234
            // becomes 0x048D, sent as 8D 04. Addresses of 0x40000 and above wrap.
            var addr = this.Address >> 2;
            address[0] = (byte)addr;
            address[1] = (byte)(addr >> 8);
            return address;
        }
    }
}
