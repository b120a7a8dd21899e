/*
 * Exercises the DESFire command layer against an in-memory card. Each command set's
 * CommunicateCommand delegate passes every frame straight to DesfireCard.Process and returns its
 * reply, so authentication, file access and crypto all run end to end with no reader. The tests
 * cover authentication with right and wrong DES and AES keys, and a write followed by a read of a
 * standard file in three communication modes. They also cover parsing a file id list and the
 * Chipman script parser.
 */
using System.Linq;
using System.Text;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;
using Quarevia.SDK.CardReader.Mifare.Structure.Parser;
using Quarevia.Stubs.Devices.Cards;
using Xunit;

namespace Quarevia.Tests.Mifare
{
    public class DesfireTests
    {
        const string DesKey = "00112233445566778899AABBCCDDEEFF";
        const string AesKey = "2B96DC16D895EAC5D16AA9E46EF442DD";
        /// <summary>
        /// Must match the "010203" ApplicationId string that Data passes as a parameter, or the
        /// command layer would select an application the card does not have.
        /// </summary>
        const int AppId = 0x010203;

        /// <summary>
        /// The DES and AES variants differ only in the byte passed as 0x82 or 0x02 and in the
        /// application key that goes with it.
        /// </summary>
        static DesfireCard Card(bool aes)
        {
            var card = new DesfireCard(new byte[] { 0x04, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }, DesKey.HexToByteArray());
            card.AddApplication(AppId, 0x0B, (byte)(aes ? 0x82 : 0x02), (aes ? AesKey : DesKey).HexToByteArray());
            return card;
        }

        static DesfireCommandSet CommandSet(DesfireCard card)
        {
            var factory = new DesfireCipherFactory(new RandomFactory(), new Sha1CryptoFactory(), new TripleDESCryptoFactory(), new AesCryptoFactory());
            // The delegate always reports success and hands back whatever the card answers, so
            // failures show up only in the card's reply bytes.
            return new DesfireCommandSet(factory) { CommunicateCommand = (byte[] send, out byte[] received) => { received = card.Process(send); return true; } };
        }

        /// <summary>
        /// Builds the parameter set the DESFire command reads: application 010203, file 1, key 1
        /// with the given key, and offset 5.
        /// </summary>
        static MediaData Data(MediaAction action, byte[] value, int length, string key)
        {
            var parameters = new ParameterList();
            parameters.Add("ApplicationId", "010203");
            parameters.Add("FileId", "1");
            // With offset 5 and 70 bytes, the data covers bytes 5 to 74, inside the 100-byte file
            // that the write test creates.
            parameters.Add("Address", "5");
            parameters.Add("KeyNumber", "1");
            parameters.Add("Key", key);
            var types = new MediaTypeDataList();
            types.Add(new MediaTypeData("MifareDesfire", length, parameters));
            return new MediaData { Action = action, Name = "data", Value = value, MediaTypeDatas = types };
        }

        [Theory]
        [InlineData(false, DesKey, true)]
        [InlineData(true, AesKey, true)]
        [InlineData(false, "00112233445566778899AABBCCDDEE00", false)]
        [InlineData(true, "2B7E151628AED2A6ABF7158809CF4F3D", false)]
        public void AuthenticatesWithTheKeyOfTheApplication(bool aes, string key, bool expected)
        {
            var commandSet = CommandSet(Card(aes));
            Assert.True(commandSet.SelectApplication(AppId));
            Assert.True(commandSet.GetKeySettings(new DesfireApplicationSettings()));
            // Each wrong key differs from the right one only in its last byte, so a pass here
            // shows the full key is checked.
            Assert.Equal(expected, commandSet.Authenticate(1, key.HexToByteArray(), false));
        }

        [Theory]
        [InlineData(false, 0x00)]
        [InlineData(false, 0x01)]
        [InlineData(false, 0x03)]
        [InlineData(true, 0x00)]
        [InlineData(true, 0x01)]
        [InlineData(true, 0x03)]
        public void WritesAndReadsAStandardDataFileInItsCommunicationMode(bool aes, byte commMode)
        {
            var key = aes ? AesKey : DesKey;
            // UID and master key are all zeros here; only the application key passed below is used
            // to authenticate.
            var card = new DesfireCard(new byte[7], new byte[16]);
            card.AddApplication(AppId, 0x0B, (byte)(aes ? 0x82 : 0x02), key.HexToByteArray());
            card.AddStandardFile(AppId, 1, commMode, 0x1111, new byte[100]);
            var command = new DesfireCommand(CommandSet(card), null);
            // i*7 is cut to a byte, so for example i = 40 gives 280, stored as 24. The
            // non-repeating pattern makes shifted or misplaced bytes show up in the comparison.
            var value = Enumerable.Range(0, 70).Select(i => (byte)(i * 7)).ToArray();

            Assert.Equal(MediaActionStatus.NoError, command.WriteData(Data(MediaAction.Write, value, value.Length, key)).Status);
            // The read goes through a fresh MediaData with no value, so the bytes compared below
            // can only come from the card.
            var read = command.ReadData(Data(MediaAction.Read, null, value.Length, key));

            Assert.Equal(MediaActionStatus.NoError, read.Status);
            Assert.Equal(value, read.Value);
        }

        [Fact]
        public void ListsFileIdsNotInAscendingOrder()
        {
            // The card is null, so the default delegate would fail if called; it is replaced on
            // the next line before any command is sent.
            var commandSet = CommandSet(null);
            // The first reply byte is the status and the rest are file ids, given in the order 03
            // then 01.
            commandSet.CommunicateCommand = (byte[] send, out byte[] received) => { received = new byte[] { 0x00, 0x03, 0x01 }; return true; };
            IStringList fileIds;

            Assert.True(commandSet.GetFileIds(out fileIds));
            // The ids come back in the order received, as two-digit hex strings, with no sorting.
            Assert.Equal(new[] { "03", "01" }, Enumerable.Range(0, fileIds.Count).Select(i => fileIds[i]));
        }

        [Fact]
        public void ChipmanParserDropsCommentsAndSubstitutesParameters()
        {
            var parameters = new ParameterList();
            parameters.Add("$KEY", "00FF");
            // The input has a comment line, a blank line, an indented command, and a final line
            // with no line break.
            var lines = new ChipmanParser().ParseFile(Encoding.UTF8.GetBytes("; comment\r\n\r\n  DesfireAuth,000000,$KEY,00\r\nDesfireFormatPICC"), parameters);

            // Comment and blank lines still produce entries with an empty Command, so each entry's
            // index matches its source line. The leading spaces of the third line are dropped.
            Assert.Equal(new[] { "", "", "DesfireAuth", "DesfireFormatPICC" }, Enumerable.Range(0, lines.Count).Select(i => lines[i].Command));
            // $KEY in the parameters is replaced by its value 00FF, while the other fields pass
            // through unchanged.
            Assert.Equal(new[] { "000000", "00FF", "00" }, Enumerable.Range(0, lines[2].Params.Count).Select(i => lines[2].Params[i]));
        }
    }
}
