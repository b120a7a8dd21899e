namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    /// <summary>
    ///     The sbl handshake command, used as first command.
    /// </summary>
    public sealed class SblHandshakeCommand : SblCommand
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblHandshakeCommand"/> class.
        /// </summary>
        public SblHandshakeCommand()
            : base(SblSubSystemCode.BootLoader, SblCommandCode.Handshake, new byte[] { 2 })
        {
        }
    }
}
