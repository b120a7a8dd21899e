/*
 * Tracks one UniversalBeacon per serial port name reported by the device access monitor and
 * presents them as one collection. InitAsync adds beacons for new ports and re-initialises those
 * that are closed or could not open their port, leaving the others alone. Each beacon's status
 * events update AnyActive and are then relayed. WaitBeaconAsync turns those relayed events into a
 * task that completes with the first beacon matching a condition.
 */
namespace Quarevia.SDK.Twint.Beacon
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Quarevia.SDK.Contracts.DeviceAccess;
    using Quarevia.SDK.Twint.Beacon.Firmware;
    using Quarevia.SDK.Twint.DeviceAccess.Factories;

    public class Beacons : IBeacons
    {
        private const string SerialPortType = "Serial";

        private readonly IDeviceAccessFactory _deviceAccessFactory;
        private readonly IDeviceAccessMonitor _deviceAccessMonitor;
        private readonly List<IBeacon> _beacons = new List<IBeacon>();
        private readonly Dictionary<IBeacon, string> _portNames = new Dictionary<IBeacon, string>();
        private bool _anyActive;

        public bool AnyActive
        {
            get { return _anyActive; }
            private set
            {
                // AnyActiveChanged fires only when the value actually flips.
                if (_anyActive == value) return;
                _anyActive = value;
                AnyActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Read once per instance, at construction.
        /// </summary>
        public string FirmwareVersion { get; } = BeaconFirmware.FirmwareVersion.ToString();

        public int Count => _beacons.Count;

        public IBeacon this[int index] => _beacons[index];

        public Beacons(IDeviceAccessFactory deviceAccessFactory, IDeviceAccessMonitor deviceAccessMonitor)
        {
            _deviceAccessFactory = deviceAccessFactory;
            _deviceAccessMonitor = deviceAccessMonitor;
        }

        public async Task InitAsync(BeaconConfiguration configuration, CancellationToken cancellationToken)
        {
            foreach (var portName in _deviceAccessMonitor.GetDeviceAccessNames(SerialPortType))
            {
                // Reverse lookup by port name; when no entry matches, the default pair's Key is
                // null, which marks a new port.
                var beacon = _portNames.FirstOrDefault(p => p.Value == portName).Key;
                if (beacon == null)
                {
                    beacon = new UniversalBeacon(_deviceAccessFactory);
                    beacon.StatusChanged += OnStatusChanged;
                    beacon.MessageReceived += OnMessageReceived;
                    _portNames[beacon] = portName;
                    _beacons.Add(beacon);
                    CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, beacon, _beacons.Count - 1));
                }
                else if (beacon.Status != BeaconStatus.Close && beacon.Status != BeaconStatus.CannotOpenPort)
                    continue; // its port is open: it stays as it is
                // Beacons are initialised one after another, each awaited before the next port is
                // handled.
                await beacon.InitAsync(portName, configuration, cancellationToken);
            }
        }

        public Task OpenAsync(CancellationToken cancellationToken)
        {
            return Task.WhenAll(_beacons.Select(b => b.OpenAsync(cancellationToken)));
        }

        public Task CloseAsync(CancellationToken cancellationToken)
        {
            return Task.WhenAll(_beacons.Select(b => b.CloseAsync(cancellationToken)));
        }

        public Task WaitAnyActiveAsync(CancellationToken cancellationToken)
        {
            // AnyActive follows the status events: waiting for it too means the caller sees it set
            return WaitBeaconAsync(b => b.IsActive && AnyActive, cancellationToken);
        }

        public async Task<string> WaitConnectAsync(CancellationToken cancellationToken)
        {
            // Returns the port name of the first beacon seen as Connected.
            return _portNames[await WaitBeaconAsync(b => b.Status == BeaconStatus.Connected, cancellationToken)];
        }

        private async Task<IBeacon> WaitBeaconAsync(Func<IBeacon, bool> predicate, CancellationToken cancellationToken)
        {
            var completion = new TaskCompletionSource<IBeacon>();
            EventHandler<StatusChangedEventArgs> handler = (sender, e) =>
            {
                // Each status event rescans all beacons on a copy of the list, so a match can come
                // from any beacon, not only the sender; TrySetResult keeps the first match and
                // ignores later ones.
                var beacon = _beacons.ToArray().FirstOrDefault(predicate);
                if (beacon != null)
                    completion.TrySetResult(beacon);
            };
            StatusChanged += handler;
            try
            {
                // Because the handler is subscribed before this first check, a beacon that already
                // matches completes the task at once, and a status change just after the check is
                // still caught.
                handler(this, null);
                // Cancellation makes the await throw TaskCanceledException; the finally block
                // unsubscribes in every case.
                using (cancellationToken.Register(() => completion.TrySetCanceled()))
                    return await completion.Task.ConfigureAwait(false);
            }
            finally
            {
                StatusChanged -= handler;
            }
        }

        private void OnStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // AnyActive is updated before the event is relayed, so StatusChanged handlers,
            // including those of WaitBeaconAsync, see the current value.
            AnyActive = _beacons.ToArray().Any(b => b.IsActive);
            StatusChanged?.Invoke(sender, e);
        }

        private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            MessageReceived?.Invoke(sender, e);
        }

        public IEnumerator<IBeacon> GetEnumerator()
        {
            // Enumerates the live list, not a copy.
            return _beacons.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public event EventHandler<EventArgs> AnyActiveChanged;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
