namespace Quarevia.SDK.Twint.Beacon
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Threading;
    using System.Threading.Tasks;

    // ReSharper disable InconsistentNaming
    public interface IBeacons : IReadOnlyList<IBeacon>, INotifyCollectionChanged
    {
        /// <summary>
        /// True when at least one Beacon is open or connected.
        /// </summary>
        bool AnyActive { get; }

        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        string FirmwareVersion { get; }

        /// <summary>
        /// Triggered when <see cref="AnyActive"/> changes.
        /// </summary>
        event EventHandler<EventArgs> AnyActiveChanged;

        /// <summary>
        /// Triggered when one of the Beacon changes its status.
        /// </summary>
        event EventHandler<StatusChangedEventArgs> StatusChanged;

        /// <summary>
        /// Triggered when one of the opened Beacon receives a transaction request.
        /// </summary>
        event EventHandler<MessageReceivedEventArgs> MessageReceived; 

        /// <summary>
        /// Init all available beacon.
        /// </summary>
        /// <param name="configuration">beacon configuration</param>
        /// <param name="cancellationToken">cancellation token for abort operation</param>
        /// <returns>async task</returns>
        Task InitAsync(BeaconConfiguration configuration, CancellationToken cancellationToken);

        /// <summary>
        /// Open all beacon.
        /// </summary>
        /// <param name="cancellationToken">cancellation token for abort operation</param>
        /// <returns>async task</returns>
        Task OpenAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Close all beacon.
        /// </summary>
        /// <param name="cancellationToken">cancellation token for to abort operation</param>
        /// <returns>async task</returns>
        Task CloseAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Waits that any of the Beacon becomes active or the task is cancelled.
        /// </summary>
        /// <param name="cancellationToken">cancellation token for to abort operation</param>
        /// <returns>async task</returns>
        Task WaitAnyActiveAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Waits until one of the Beacon detects a connection of a transaction asks for connection or the task is cancelled.
        /// If one of the opened Beacon receives a request, then it's port is returned.
        /// </summary>
        /// <param name="cancellationToken">cancellation Token for task</param>
        /// <returns>The <see cref="Task"/>.</returns>
        Task<string> WaitConnectAsync(CancellationToken cancellationToken);
    }
}
