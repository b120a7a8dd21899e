/*
 * Tests the Beacons collection over SimulatedBeaconPorts, with one simulated beacon plugged into
 * each numbered port. It covers opening and closing several beacons, with status and AnyActive
 * events raised on the collection. It also covers a phone connection that delivers its message and
 * the port it came from. The last test covers a firmware upgrade over SBL for an old version,
 * which is not repeated on the next open.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.Twint.Beacon;
using Quarevia.Stubs.Devices.Twint;
using Xunit;

namespace Quarevia.Tests.Twint
{
    public class BeaconsTests
    {
        /// <summary>
        /// Shared by every test, which only reads it.
        /// </summary>
        private static readonly BeaconConfiguration Configuration = new BeaconConfiguration { OperatingParameter = "01" };

        private static async Task<Beacons> InitAsync(CancellationToken token, params SimulatedTwintBeacon[] devices)
        {
            var ports = new SimulatedBeaconPorts();
            // Ports are named by index, so the second device is on ttyUSB1.
            for (var i = 0; i < devices.Length; i++)
                ports.Plug("ttyUSB" + i, devices[i]);
            var beacons = new Beacons(ports, ports);
            await beacons.InitAsync(Configuration, token);
            return beacons;
        }

        [Fact]
        public async Task B1_InitsOpensAndClosesABeaconPerSerialPort()
        {
            var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)).Token;
            var beacons = await InitAsync(timeout, new SimulatedTwintBeacon("001122334455", "2.2.0.0"), new SimulatedTwintBeacon("001122334466", "2.3.1.0"));
            var statuses = new ConcurrentQueue<BeaconStatus>();
            var anyActiveChanges = 0;
            // Events can be raised from other threads, hence the concurrent queue here and
            // Interlocked below.
            beacons.StatusChanged += (s, e) => { statuses.Enqueue(e.Status); };
            beacons.AnyActiveChanged += (s, e) => Interlocked.Increment(ref anyActiveChanges);
            Assert.Equal(2, beacons.Count);
            // After init, every beacon exists but none is open yet.
            Assert.All(beacons, b => Assert.Equal(BeaconStatus.Close, b.Status));

            await beacons.OpenAsync(timeout);
            await beacons.WaitAnyActiveAsync(timeout);
            Assert.True(beacons.AnyActive);
            Assert.Contains(BeaconStatus.Open, statuses);
            Assert.Contains(BeaconStatus.Online, statuses);
            // close only once both are online, so that AnyActive turns false once
            Assert.True(SpinWait.SpinUntil(() => beacons.All(b => b.IsActive), TimeSpan.FromSeconds(20)));

            await beacons.CloseAsync(timeout);
            Assert.All(beacons, b => Assert.Equal(BeaconStatus.Close, b.Status));
            Assert.False(beacons.AnyActive);
            // Two changes: false to true on open, and true to false on close.
            Assert.Equal(2, anyActiveChanges);
        }

        [Fact]
        public async Task B2_APhoneConnectingSendsItsMessageAndWaitConnectReturnsThePort()
        {
            var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(20)).Token;
            var beacon = new SimulatedTwintBeacon("001122334455", "2.2.0.0");
            // The beacon the phone will connect to is the second device, so it sits on ttyUSB1.
            var beacons = await InitAsync(timeout, new SimulatedTwintBeacon("001122334466", "2.2.0.0"), beacon);
            var message = new TaskCompletionSource<byte[]>();
            // Events with no data are ignored, so only the phone's message completes the task.
            beacons.MessageReceived += (s, e) => { if (e.Data != null) message.TrySetResult(e.Data); };
            await beacons.OpenAsync(timeout);
            await beacons.WaitAnyActiveAsync(timeout);

            // The wait starts before the phone connects so the connection cannot be missed.
            var connect = beacons.WaitConnectAsync(timeout);
            beacon.PhoneConnects("PAY:42.50");

            Assert.Equal("ttyUSB1", await connect);
            Assert.Equal("PAY:42.50", Encoding.UTF8.GetString(await message.Task.WaitAsync(timeout)));
            await beacons.CloseAsync(timeout);
        }

        [Fact]
        public async Task B3_ABeaconWithAnOldFirmwareIsUpgradedOverSbl()
        {
            var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
            var beacon = new SimulatedTwintBeacon("001122334455", "2.1.3");
            var beacons = await InitAsync(timeout, beacon);
            var statuses = new ConcurrentQueue<BeaconStatus>();
            var upgraded = new TaskCompletionSource<bool>();
            beacons.StatusChanged += (s, e) =>
            {
                statuses.Enqueue(e.Status);
                // The upgrade counts as done when Open is raised after UpdatingFirmware has been
                // seen.
                if (statuses.Contains(BeaconStatus.UpdatingFirmware) && e.Status == BeaconStatus.Open) upgraded.TrySetResult(true);
            };
            await beacons.OpenAsync(timeout);
            await upgraded.Task.WaitAsync(timeout);
            // After the upgrade, the collection reports the version the device now has.
            Assert.Equal(beacons.FirmwareVersion, beacon.Version);

            await beacons.CloseAsync(timeout);
            // Clearing the queue leaves only the statuses of the second open to check.
            statuses.Clear();
            await beacons.OpenAsync(timeout);
            await beacons.WaitAnyActiveAsync(timeout);
            // A beacon already on the new firmware is not upgraded again.
            Assert.DoesNotContain(BeaconStatus.UpdatingFirmware, statuses);
            await beacons.CloseAsync(timeout);
        }
    }
}
