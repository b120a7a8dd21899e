namespace Quarevia.SDK.Twint.Beacon
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The Beacon interface.
    /// </summary>
    public interface IBeacon
    {
        /// <summary>
        /// Gets a value indicating whether is active.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        BeaconStatus Status { get; }

        /// <summary>
        /// Gets the message.
        /// </summary>
        byte[] Message { get; }

        /// <summary>
        /// Init port asynchronously
        /// </summary>
        /// <param name="portName">
        /// Port name
        /// </param>
        /// <param name="configuration">
        /// Beacon Configuration
        /// </param>
        /// <param name="cancellationToken">
        /// Use to cancel the action
        /// </param>
        /// <returns>
        /// a task
        /// </returns>
        Task InitAsync(string portName, BeaconConfiguration configuration, CancellationToken cancellationToken);

        /// <summary>
        /// Open port asynchronously
        /// </summary>
        /// <param name="cancellationToken">
        /// Use to cancel the action
        /// </param>
        /// <returns>
        /// a task
        /// </returns>
        Task OpenAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Close port asynchronously
        /// </summary>
        /// <param name="cancellationToken">
        /// Use to cancel the action
        /// </param>
        /// <returns>
        /// a task
        /// </returns>
        Task CloseAsync(CancellationToken cancellationToken);

        /// <summary>
        /// The status changed event.
        /// </summary>
        event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// The message received event.
        /// </summary>
        event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
