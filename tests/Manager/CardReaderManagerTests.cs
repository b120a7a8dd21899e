using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.CardReader.CardReader;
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
        [Theory]
        [InlineData(6, StateOfCardReader.NoCard, StateOfCardReaderType.Activate, "Legic2000")]
        [InlineData(5, StateOfCardReader.FirmwareObsolete, StateOfCardReaderType.Error, null)]
        public async Task DetectsTheSecondModelOrReportsTheMostPriorityState(byte firmware, StateOfCardReader state, StateOfCardReaderType type, string detected)
        {
            var access = new SimulatedAccessFactory();
            access.Plug("Serial", null, new SimulatedLegic2000Reader(firmware, 0, 0, 0));
            var reader = new UniversalCardReader(access);
            var token = new CancellationTokenSource(60000).Token;

            await reader.InitAsync("Serial", null, new[] { new CardReaderExtensions.MediaType("MifareDesfire", null) }, token);
            await Task.WhenAny(reader.OpenAsync(token), Task.Delay(5000, token));
            while (reader.ReaderState.State != state)
            {
                await Task.Delay(20, token);
            }

            Assert.Equal(type, reader.ReaderState.TypeOfState);
            if (detected != null) Assert.Equal(detected, reader.ReaderConfiguration.ModelType);
            await reader.CloseAsync(token);
        }
    }
}
