namespace Quarevia.SDK.Twint.Beacon
{
    /// <summary>
    /// The values form three numeric bands: 0 and 1 for not started or closed, 101 to 104 for
    /// working states, and 201 and above for failures.
    /// </summary>
    public enum BeaconStatus
    {
        /// <summary>
        /// The not initialized.
        /// </summary>
        NotInit = 0,

        /// <summary>
        /// The close.
        /// </summary>
        Close = 1,

        /// <summary>
        /// The open.
        /// </summary>
        Open = 101,

        /// <summary>
        /// The online.
        /// </summary>
        Online = 102,

        /// <summary>
        /// The connected.
        /// </summary>
        Connected = 103,

        /// <summary>
        /// The updating firmware.
        /// </summary>
        UpdatingFirmware = 104,

        /// <summary>
        /// The not responding.
        /// </summary>
        NotResponding = 201,

        /// <summary>
        /// The cannot open port.
        /// </summary>
        CannotOpenPort = 203,

        /// <summary>
        /// The error.
        /// </summary>
        Error = 204
    }
}
