namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    /// <summary>
    ///     The sbl bootloader response.
    /// </summary>
    public class SblResponse
    {
        /// <summary>
        ///     Default response prefix for UART communication.
        /// </summary>
        public static readonly byte ResponsePrefix = 0xFE;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SblResponse"/> class.
        /// </summary>
        /// <param name="subsystem">
        ///     The subsystem.
        /// </param>
        /// <param name="response">
        ///     The response.
        /// </param>
        /// <param name="status">
        ///     The status.
        /// </param>
        /// <param name="data">
        ///     The data.
        /// </param>
        protected SblResponse(SblSubSystemCode subsystem, SblResponseCode response, SblStatusCode status, byte[] data)
        {
            // Only derived responses create instances. Each one fixes its subsystem and response
            // code, and Data stays null unless a subclass fills it, as the read response does.
            this.SubSystem = subsystem;
            this.Response = response;
            // Status and Data have protected setters so that the byte-array constructors can set
            // them after chaining to the status constructor.
            this.Status = status;
            this.Data = data;
        }

        /// <summary>
        ///     Gets the response Data.
        /// </summary>
        public byte[] Data { get; protected set; }

        /// <summary>
        ///     Gets the digest status.
        /// </summary>
        public SblStatusCode Status { get; protected set; }

        /// <summary>
        ///     Gets the response code.
        /// </summary>
        public SblResponseCode Response { get; }

        /// <summary>
        ///     Gets the subsystem code.
        /// </summary>
        public SblSubSystemCode SubSystem { get; }
    }
}
