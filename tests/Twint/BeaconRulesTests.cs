/*
 * Checks the Twint beacon's lower layers. It covers the SBL frame bytes for handshake, read and
 * write commands, and SBL response parsing over a loopback wire, including rejection of bad
 * frames. It also covers how single text lines from the simulated beacon move UniversalBeacon's
 * status. The last test checks that a cancelled open queued behind a running one does not break
 * the order in which later operations take the beacon. Loopback echoes every write back as a read,
 * and GatedBeacon blocks Open and Close until the test releases them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.Twint.Beacon;
using Quarevia.SDK.Twint.Beacon.Firmware.Sbl;
using Quarevia.Stubs.Devices;
using Quarevia.Stubs.Devices.Twint;
using Xunit;

namespace Quarevia.Tests.Twint
{
    public class BeaconRulesTests
    {
        /// <summary>A wire that gives back what is written to it.</summary>
        private class Loopback : SimulatedSerialDevice
        {
            /// <summary>
            /// Echoing writes makes a frame written by the test readable by the parser on the same
            /// port.
            /// </summary>
            protected override void Receive(byte[] data) => Send(data);
        }

        /// <summary>A beacon whose port opens and closes only once its gates are set.</summary>
        private class GatedBeacon : SimulatedTwintBeacon
        {
            /// <summary>
            /// Each gate is released by calling SetResult, once.
            /// </summary>
            public readonly TaskCompletionSource Opening = new TaskCompletionSource(), Closing = new TaskCompletionSource();

            public GatedBeacon() : base("001122334455", "2.2.0.0") { }

            public override void Open()
            {
                // Blocks the calling thread until released, so the test can keep an open in
                // progress as long as it needs.
                Opening.Task.Wait();
                base.Open();
            }

            public override void Close()
            {
                // Holds the port open until the test releases the close gate.
                Closing.Task.Wait();
                base.Close();
            }
        }

        [Theory]
        [InlineData("handshake", "FE014D04024A")]
        [InlineData("read", "FE024D0240000D")]
        [InlineData("write", "FE044D011000AA55A7")]
        public void SblCommandFrameCarriesLengthSubSystemAddressAndChecksum(string command, string expected)
        {
            // The cast gives the conditional expression a common type, since the branches create
            // different command classes.
            var frame = command == "handshake" ? new SblHandshakeCommand()
                : command == "read" ? new SblReadCommand(0x100) : (SblCommand)new SblWriteCommand(0x40, new byte[] { 0xAA, 0x55 });
            Assert.Equal(expected, Convert.ToHexString(frame.GetBytes()));
        }

        [Theory]
        [InlineData("FE014D8400C8", "HandshakeConfirm Success")]
        [InlineData("0D70FE014D8100CD", "WriteConfirm Success")]
        [InlineData("FE014D8401C9", "HandshakeConfirm 1")]
        [InlineData("FE014D8400C9", "InvalidDataException")]
        [InlineData("FE014E8400CB", "InvalidDataException")]
        [InlineData("FE024D840000CB", "InvalidDataException")]
        [InlineData("FE014D8400", "InvalidDataException")]
        public void SblResponseIsParsedFromTheFrameOrRejected(string received, string expected)
        {
            var port = new Loopback();
            // The wire is opened before the write so the frame is waiting when ParseAction reads.
            port.Open();
            port.WriteData(Convert.FromHexString(received));
            string result;
            try
            {
                // ParseAction reads the frame from the port and returns the parsed response and
                // status.
                var response = new ParseAction().Execute(port);
                result = response.Response + " " + response.Status;
            }
            catch (Exception e)
            {
                // Failures are reduced to the exception's type name, so rejected frames compare as
                // plain strings against the expected column.
                result = e.GetType().Name;
            }
            Assert.Equal(expected, result);
        }

        [Theory]
        [InlineData("p,0000,2,01", BeaconStatus.Connected)]
        [InlineData("p,0000,7,01", BeaconStatus.NotResponding)]
        [InlineData("p,0000,01", BeaconStatus.NotResponding)]
        [InlineData("x,1", BeaconStatus.Connected)]
        [InlineData("v,2.2.0.0", BeaconStatus.NotResponding)]
        [InlineData("k,0000,1,01", BeaconStatus.NotResponding)]
        public async Task BeaconLineSetsTheStatus(string line, BeaconStatus expected)
        {
            var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token;
            var ports = new SimulatedBeaconPorts();
            var device = new SimulatedTwintBeacon("001122334455", "2.2.0.0");
            ports.Plug("ttyUSB0", device);
            var beacon = new UniversalBeacon(ports);
            var reached = new TaskCompletionSource<bool>();
            // TrySetResult is used because the expected status may be raised more than once.
            beacon.StatusChanged += (s, e) => { if (e.Status == expected) reached.TrySetResult(true); };
            await beacon.InitAsync("ttyUSB0", new BeaconConfiguration { OperatingParameter = "01" }, timeout);
            await beacon.OpenAsync(timeout);

            // Injects one text line as if the beacon had sent it after opening.
            device.SendLine(line);

            // WaitAsync throws a TimeoutException after 3 seconds, which fails the test if the
            // expected status is never raised.
            await reached.Task.WaitAsync(TimeSpan.FromSeconds(3));
            await beacon.CloseAsync(timeout);
        }

        [Fact]
        public async Task AWaitCancelledWhileAnotherOperationHoldsTheBeaconLetsNoOneElseIn()
        {
            var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token;
            var ports = new SimulatedBeaconPorts();
            var device = new GatedBeacon();
            ports.Plug("ttyUSB0", device);
            var beacon = new UniversalBeacon(ports);
            await beacon.InitAsync("ttyUSB0", new BeaconConfiguration { OperatingParameter = "01" }, timeout);
            // Not awaited: this open stays blocked inside GatedBeacon.Open until the opening gate
            // is released.
            var open = beacon.OpenAsync(timeout);

            // an open given up while the first one holds the beacon; a close that cancels the loops the first open
            // starts behind it; an open behind the close, which must wait for the port to close
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => beacon.OpenAsync(new CancellationToken(true)));
            var close = beacon.CloseAsync(timeout);
            var reopen = beacon.OpenAsync(timeout);
            device.Opening.SetResult();
            await open;
            // The reopen must not finish within 500 ms while the close is still held at its gate.
            var early = await Task.WhenAny(reopen, Task.Delay(500)) == reopen;
            // Releasing the close lets it finish, and only then can the reopen proceed.
            device.Closing.SetResult();
            await Task.WhenAll(close, reopen);

            Assert.False(early);
            // The reopen ran last, so the beacon ends open.
            Assert.Equal(BeaconStatus.Open, beacon.Status);
            // The closing gate is already released, so this close does not block.
            await beacon.CloseAsync(timeout);
        }
    }
}
