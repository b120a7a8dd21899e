namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    using System;

    /// <summary>
    ///     The sbl read response.
    /// </summary>
    public sealed class SblReadResponse : SblResponse
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblReadResponse"/> class.
        /// </summary>
        /// <param name="status">
        ///     The status.
        /// </param>
        public SblReadResponse(SblStatusCode status)
            : base(SblSubSystemCode.BootLoader, SblResponseCode.ReadConfirm, status, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SblReadResponse"/> class.
        /// </summary>
        /// <param name="data">
        ///     The data.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     exception thrown if the data is null or length not equal to [3 + 64].
        /// </exception>
        public SblReadResponse(byte[] data)
            : this(SblStatusCode.Success)
        {
            var size = SblCommand.MemoryBlockSize;
            // The expected layout is status, a 16-bit address low byte first, then exactly
            // MemoryBlockSize data bytes: 1 + 2 + 64 = 67 bytes.
            if (data == null || data.Length != 3 + size)
            {
                throw new ArgumentException("data");
            }

            this.Status = (SblStatusCode)data[0];
            // This shifts left by 4, not by the 2 used in the read command, so the field is scaled
            // by 16. A field of 0x0010 gives address 0x100.
            this.Address = (((uint)data[2] << 8) | data[1]) << 4;

            // Data gets its own copy, so later changes to the input array do not reach it.
            var readData = new byte[size];
            Array.Copy(data, 3, readData, 0, readData.Length);
            this.Data = readData;
        }

        /// <summary>
        ///     Gets or sets the address that was read.
        /// </summary>
        public uint Address { get; set; }
    }
}
