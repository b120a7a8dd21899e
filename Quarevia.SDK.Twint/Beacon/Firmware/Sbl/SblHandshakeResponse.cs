namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    using System;

    /// <summary>
    ///     The sbl handshake response.
    /// </summary>
    public sealed class SblHandshakeResponse : SblResponse
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblHandshakeResponse"/> class.
        /// </summary>
        /// <param name="status">
        ///     The status.
        /// </param>
        public SblHandshakeResponse(SblStatusCode status)
            : base(SblSubSystemCode.BootLoader, SblResponseCode.HandshakeConfirm, status, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SblHandshakeResponse"/> class.
        /// </summary>
        /// <param name="data">
        ///     The data.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     exception thrown if the data is null or length not equal to 1.
        /// </exception>
        public SblHandshakeResponse(byte[] data)
            : this(SblStatusCode.Success)
        {
            // A handshake reply carries only a status byte. Null, empty or longer payloads throw
            // ArgumentException.
            if (data == null || data.Length != 1)
            {
                throw new ArgumentException("data");
            }

            // This replaces the Success from the chained constructor. An unnamed status value is
            // kept as-is because the cast does no range check.
            this.Status = (SblStatusCode)data[0];
        }
    }
}
