/*
 * Runs a MIFARE Classic read through the Legic 2000 command set against a simulated reader holding
 * a simulated card. It checks that the block is read only when the configured key and key type
 * match the card's sector key.
 */
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;
using Quarevia.SDK.CardReader.Legic2000.MifareClassic;
using Quarevia.Stubs.Devices.Cards;
using Quarevia.Stubs.Devices.Legic2000;
using Xunit;

namespace Quarevia.Tests.Legic2000
{
    public class MifareClassicCommandTests
    {
        [Theory]
        [InlineData("A", "A0A1A2A3A4A5", MediaActionStatus.NoError)]
        [InlineData("B", "B0B1B2B3B4B5", MediaActionStatus.NoError)]
        [InlineData("A", "B0B1B2B3B4B5", MediaActionStatus.CommunicationError)]
        [InlineData("B", "A0A1A2A3A4A5", MediaActionStatus.CommunicationError)]
        public void ReadData_gets_the_block_only_with_the_sector_key_of_the_configured_type(string keyType, string key, MediaActionStatus expected)
        {
            var card = new MifareClassicCard(CommandSet2000Tests.Hex("04 11 22 33"));
            // Block 5 lies in sector 1, whose A and B keys are set here. The card is authenticated
            // and block 5 is written with 00 to 0F before the reader sees the card.
            card.SetKeys(1, CommandSet2000Tests.Hex("A0 A1 A2 A3 A4 A5"), CommandSet2000Tests.Hex("B0 B1 B2 B3 B4 B5"));
            card.Authenticate(5, true, CommandSet2000Tests.Hex("B0 B1 B2 B3 B4 B5"));
            card.WriteBlock(5, CommandSet2000Tests.Hex("00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F"));
            var reader = new SimulatedLegic2000Reader();
            reader.Open();
            reader.Place(card);
            var commandSet = new CommandSet2000();
            commandSet.Init(reader);
            var command = new MifareClassicCommand { CommunicateCommand = commandSet };
            var noAuthentication = new ParameterList();
            noAuthentication.Add("Authentication", "false");
            command.Authentification(new TxpData { Type = TxpRfidStd.Iso14443, Uid = card.Uid }, noAuthentication);
            var parameters = new ParameterList();
            parameters.Add("Address", "2");
            parameters.Add("BlockId", "5");
            parameters.Add("Key", key);
            parameters.Add("KeyType", keyType);
            var types = new MediaTypeDataList();
            // Address 2 with length 3 selects offsets 2 to 4 of block 5, so a successful read
            // gives 02 03 04.
            types.Add(new MediaTypeData("MifareClassic", 3, parameters));

            var result = command.ReadData(new MediaData { Name = "Ticket", Action = MediaAction.Read, MediaTypeDatas = types });

            Assert.Equal(expected, result.Status);
            // A failed read reports CommunicationError with an empty array, not null.
            Assert.Equal(expected == MediaActionStatus.NoError ? CommandSet2000Tests.Hex("02 03 04") : new byte[0], result.Value);
        }
    }
}
