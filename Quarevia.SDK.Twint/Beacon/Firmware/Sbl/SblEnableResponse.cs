namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    using System;

    /// <summary>
    ///     The sbl enable response, received after sending the Enable command.
    /// </summary>
    public sealed class SblEnableResponse : SblResponse
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblEnableResponse"/> class.
        /// </summary>
        /// <param name="status">
        ///     The status.
        /// </param>
        public SblEnableResponse(SblStatusCode status)
            : base(SblSubSystemCode.BootLoader, SblResponseCode.EnableConfirm, status, null)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SblEnableResponse"/> class.
        /// </summary>
        /// <param name="data">
        ///     The data.
        /// </param>
        /// <exception cref="ArgumentException">
        ///     exception thrown if the data is null or length not equal to 1.
        /// </exception>
        public SblEnableResponse(byte[] data)
            : this(SblStatusCode.Success)
        {
            // The payload must be exactly one status byte. Null or any other length throws before
            // a status is read.
            if (data == null || data.Length != 1)
            {
                throw new ArgumentException("data");
            }

            // This overrides the Success set by the chained constructor. A byte with no named
            // member is stored unchanged, since enum casts are not checked.
            this.Status = (SblStatusCode)data[0];
        }
    }
}
