using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.CardReader.CardReader;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.ReaderState;
using Quarevia.Stubs.Devices;
using Quarevia.Stubs.Devices.Legic2000;
using Xunit;

namespace Quarevia.Tests.Manager
{
    public class CardReaderManagerTests
    {
        // Legic4000 then Legic2000 configured on the port of a Legic 2000 reader: the 4000 does not answer; a 2000 with
        // firmware 5 answers but cannot read the DESFire media configured, so neither becomes active.
        [Fact]
        public async Task ReportsTheMostPriorityStateWhenNoConfiguredModelBecomesActive()
        {
            var access = new SimulatedAccessFactory();
            access.Plug("Serial", null, new SimulatedLegic2000Reader(5, 0, 0, 0));
            var reader = new UniversalCardReader(access);
            var token = new CancellationTokenSource(60000).Token;

            await reader.InitAsync("Serial", null, new[] { new CardReaderExtensions.MediaType("MifareDesfire", null) }, token);
            // Open may not finish while detection keeps failing. The 5 s bound lets the test go on
            // and watch the state.
            await Task.WhenAny(reader.OpenAsync(token), Task.Delay(5000, token));
            // Poll until the firmware state appears. The 60 s token cancels Task.Delay, so the
            // loop cannot run forever.
            while (reader.ReaderState.State != StateOfCardReader.FirmwareObsolete)
            {
                await Task.Delay(20, token);
            }

            // FirmwareObsolete, the state kept when no model becomes active, is of Error type.
            Assert.Equal(StateOfCardReaderType.Error, reader.ReaderState.TypeOfState);
            await reader.CloseAsync(token);
        }

        // Legic4000 then Legic2000 configured: an open whose detection failed (the 4000 does not answer, the 2000 refuses
        // its version request), then a detection pass without error (neither answers): the second open succeeds
        [Fact]
        public async Task AFailedOpenIsNotReportedByALaterOpen()
        {
            var access = new SimulatedAccessFactory();
            access.Plug("Serial", null, new ScriptedPort(new byte[0], new byte[] { 0x08, 0x30, 0x00, 0, 0, 0, 0, 0, 0x38 }, new byte[] { 0x03, 0xB6, 0x01, 0xB4 }));
            var reader = new UniversalCardReader(access);
            var token = new CancellationTokenSource(60000).Token;

            await reader.InitAsync("Serial", null, new[] { new CardReaderExtensions.MediaType("LegicPrime", null) }, token);
            await Assert.ThrowsAsync<ReadCardException>(() => reader.OpenAsync(token));
            // This open must not rethrow the ReadCardException from the first open.
            await reader.OpenAsync(token);
            await reader.CloseAsync(token);
        }
    }
}
