namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    /// <summary>
    ///     The sbl enable command, sent to SuperBeacon to ask it to switch to the new firmware.
    /// </summary>
    public sealed class SblEnableCommand : SblCommand
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SblEnableCommand"/> class.
        /// </summary>
        public SblEnableCommand()
            : base(SblSubSystemCode.BootLoader, SblCommandCode.Enable, new byte[0])
        {
        }
    }
}
