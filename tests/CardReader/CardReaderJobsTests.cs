/*
 * Exercises the card readers against simulated hardware, one job at a time: init, open and close,
 * waiting for cards, media information, reading and writing formatted data, structure updates,
 * security media and reader information. The init and open tests build a rig of their own and
 * dispose it. The other rig tests take the rig that Rig.OpenedAsync shares per model, so its
 * readers stay open between tests, and a card placed by an earlier test stays on the reader until
 * PlaceAsync swaps it. Jobs that report through success and failure callbacks are turned into
 * awaitable tasks with a TaskCompletionSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.CardReader;
using Quarevia.SDK.CardReader.CardReader;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.FormatData;
using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.MediaInformation;
using Quarevia.SDK.CardReader.ReaderData;
using Quarevia.SDK.CardReader.ReaderState;
using Quarevia.SDK.CardReader.Utils;
using Quarevia.Stubs.Devices.Cards;
using Xunit;

namespace Quarevia.Tests.CardReader
{
    public class CardReaderJobsTests
    {
        /// <summary>
        /// Builds the configuration of one reader of the model on the port type, carrying only the
        /// third media type of the rig, the DESFire one with its application, key number and key.
        /// </summary>
        private static ICardReaderConfiguration Configuration(string model, string portType)
        {
            return new CardReaderConfiguration(model, new MediaConfigurationList(Rig.MediaTypes[2].ToMediaConfiguration()), portType, new PortParameters(portType, new ParameterList()), 500);
        }

        [Theory]
        [InlineData("Legic2000", "Serial")]
        [InlineData("Legic4000", "Serial")]
        [InlineData("Mifare", "Nfc")]
        public async Task C1_InitFromMediaTypesAndFromConfigurations(string model, string portType)
        {
            // A fresh rig rather than the shared opened one, because InitAsync replaces the reader
            // list; await using closes whatever is still open when the test ends.
            await using var rig = new Rig(model);

            await rig.Readers.InitAsync(Rig.MediaTypes, rig.Token);
            // Init from media types is expected to give one reader per port type the rig plugs,
            // serial first, then NFC, each still closed.
            Assert.Equal(new[] { "Serial", "Nfc" }, rig.Readers.Select(r => r.ReaderConfiguration.PortType));
            Assert.All(rig.Readers, r => Assert.Equal(StateOfCardReader.Close, r.ReaderState.State));

            // A second init with an explicit configuration is expected to leave a single reader of
            // that model in place of the two.
            await rig.Readers.InitAsync(new[] { Configuration(model, portType) }, rig.Token);
            Assert.Equal(model, Assert.Single(rig.Readers).ReaderConfiguration.ModelType);
        }

        [Theory]
        [InlineData("Legic2000", "Usb", typeof(ConfigurationException))]
        [InlineData("Legic9000", "Serial", typeof(ConfigurationException))]
        [InlineData(null, null, typeof(ArgumentNullException))]
        public async Task C1_InitRefusesUnknownPortTypeUnknownModelAndEmptyList(string model, string portType, Type expected)
        {
            await using var rig = new Rig("Legic2000");
            // The row with a null model passes an empty list, which InitAsync must refuse with
            // ArgumentNullException; the other rows pass one configuration with an unknown port
            // type or an unknown model.
            var configurations = model == null ? new ICardReaderConfiguration[0] : new[] { Configuration(model, portType) };

            await Assert.ThrowsAsync(expected, () => rig.Readers.InitAsync(configurations, rig.Token));
        }

        [Theory]
        [InlineData("Legic2000")]
        [InlineData("Legic4000")]
        [InlineData("Mifare")]
        public async Task C2_OpenDetectsTheModelThatAnswersAndClose(string model)
        {
            await using var rig = new Rig(model);
            var states = new List<StateOfCardReader>();
            var types = new List<StateOfCardReaderType>();
            var anyActiveChanges = 0;
            // The handlers are added before init and open so that no change is missed; the lists
            // are filled under lock because Until reads them while events may still be coming in.
            rig.Readers.ReaderStateChanged += (s, e) => { lock (states) states.Add(e.State.State); };
            rig.Readers.ReaderTypeOfStateChanged += (s, e) => { lock (types) types.Add(e.State.TypeOfState); };
            rig.Readers.AnyActiveChanged += (s, e) => Interlocked.Increment(ref anyActiveChanges);
            await rig.Readers.InitAsync(Rig.MediaTypes, rig.Token);
            Assert.False(rig.Readers.AnyActive);

            // The wait starts before the open so that the change to active cannot slip past it.
            var anyActive = rig.Readers.WaitAnyActiveAsync(rig.Token);
            await rig.OpenAsync();
            await anyActive;

            Assert.True(rig.Readers.AnyActive);
            Assert.Equal(model, rig.Reader.ReaderConfiguration.ModelType);
            await rig.Until(() => states.Contains(StateOfCardReader.NoCard) && types.Contains(StateOfCardReaderType.Activate));

            await rig.Readers.CloseAsync(rig.Token);
            // Exactly two AnyActive changes are expected by now, one when the readers open and one
            // when they close.
            await rig.Until(() => !rig.Readers.AnyActive && anyActiveChanges == 2);
            Assert.Equal(StateOfCardReader.Close, rig.Reader.ReaderState.State);
            Assert.Equal(StateOfCardReaderType.Deactivate, types.Last());
        }

        /// <summary>A reader that is active from the second look at its state on, with no state event.</summary>
        public class ActiveOnSecondLook : DispatchProxy
        {
            /// <summary>
            /// Counts the reads of ReaderState; Interlocked keeps the count right if two threads
            /// read at once.
            /// </summary>
            private int _looks;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // Only the ReaderState getter answers: Increment returns 1 on the first read,
                // giving NoCard with Deactivate, then 2, 3 and so on, giving Activate. Every other
                // member, event subscriptions included, returns null, so no handler is ever stored
                // or raised.
                return method.Name == "get_ReaderState"
                    ? new ReaderState(StateOfCardReader.NoCard, Interlocked.Increment(ref _looks) == 1 ? StateOfCardReaderType.Deactivate : StateOfCardReaderType.Activate, "")
                    : null;
            }
        }

        // The reader becomes active between WaitActiveAsync's look at its state and its handler's registration
        [Fact]
        public async Task C2_WaitActiveSeesAReaderActivatedBeforeItListens()
        {
            // With no event ever raised, WaitActiveAsync can only finish by reading the state
            // again after it subscribes; otherwise the 5 s token ends the wait and the test fails.
            await DispatchProxy.Create<ICardReader, ActiveOnSecondLook>().WaitActiveAsync(new CancellationTokenSource(5000).Token);
        }

        [Theory]
        [InlineData("Legic2000", "LegicPrime")]
        [InlineData("Legic2000", "LegicAdvant")]
        [InlineData("Legic2000", "MifareDesfire")]
        [InlineData("Legic2000", "MifareClassic")]
        [InlineData("Legic4000", "LegicPrime")]
        [InlineData("Legic4000", "LegicAdvant")]
        [InlineData("Legic4000", "MifareDesfire")]
        [InlineData("Legic4000", "MifareClassic")]
        [InlineData("Mifare", "MifareDesfire")]
        public async Task C3_WaitCardGetMediaInformationAndWaitCardRemoved(string model, string type)
        {
            // The shared opened rig, whose reader may still hold a card from an earlier test.
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;
            var mediaStates = new List<MediaState>();
            // Subscribed before placing so that both the arrival and the removal of this card are
            // recorded.
            rig.Readers.MediaStateChanged += (s, e) => { lock (mediaStates) mediaStates.Add(e.MediaState); };
            // The Mifare model has only a MifareDesfire row because Place hands the NFC reader a
            // DesfireCard.
            var card = Rig.Card(type);

            await rig.PlaceAsync(card);
            var media = await rig.Readers.WaitCardAsync(true, rig.Token);

            Assert.Equal(type, media.MediaTechnology);
            // The card carries DesKey for its application, the key the media types configure, so
            // it authenticates.
            Assert.True(media.Authenticate);
            Assert.Equal(media.Uid, (await reader.GetMediaInformationAsync(rig.Token)).Uid);
            // Started before the card is taken away so that the removal cannot be missed.
            var removed = rig.Readers.WaitCardRemovedAsync(rig.Token);
            rig.Remove(card);
            await removed;
            // Leading NoMedia entries, such as the one from PlaceAsync taking away an earlier
            // card, are skipped: [NoMedia, MediaPresent, NoMedia] leaves [MediaPresent, NoMedia].
            await rig.Until(() => mediaStates.SkipWhile(m => m == MediaState.NoMedia).Count() >= 2);
            Assert.Equal(new[] { MediaState.MediaPresent, MediaState.NoMedia }, mediaStates.SkipWhile(m => m == MediaState.NoMedia).Take(2));
        }

        [Theory]
        [InlineData("Legic2000")]
        [InlineData("Legic4000")]
        [InlineData("Mifare")]
        public async Task C3_OnlyAuthenticatedWaitsPastACardWithAnotherKey(string model)
        {
            var rig = await Rig.OpenedAsync(model);
            // The application's key differs from the DesKey the media types configure, so the
            // reader sees the card but cannot authenticate it.
            await rig.PlaceAsync(Rig.Card("MifareDesfire", "FFEEDDCCBBAA99887766554433221100"));

            var media = await rig.Readers.WaitCardAsync(false, rig.Token);
            Assert.False(media.Authenticate);
            // Requiring authentication, the same card never satisfies the wait, so the one-second
            // token cancels it; ThrowsAnyAsync also accepts TaskCanceledException, which derives
            // from OperationCanceledException.
            using (var shortly = new CancellationTokenSource(TimeSpan.FromSeconds(1)))
            {
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => rig.Readers.WaitCardAsync(true, shortly.Token));
            }
        }

        [Theory]
        [InlineData("Legic2000", "LegicPrime", "StructureList", "Segment0", "", "")]
        [InlineData("Legic2000", "LegicPrime", "StructureSettings", "Stamp", "Segment", "0")]
        [InlineData("Legic4000", "LegicPrime", "StructureList", "Segment0", "", "")]
        [InlineData("Legic4000", "LegicPrime", "StructureSettings", "Stamp", "Segment", "0")]
        [InlineData("Legic2000", "MifareDesfire", "StructureList", "ApplicationId0", "", "")]
        [InlineData("Legic4000", "MifareDesfire", "StructureSettings", "FileId0", "ApplicationId", "010203")]
        [InlineData("Mifare", "MifareDesfire", "FileSettings", "FileSize", "ApplicationId", "010203")]
        public async Task C4_MediaInformationExtended(string model, string type, string action, string key, string parameter, string value)
        {
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;
            await rig.PlaceAsync(Rig.Card(type));
            var media = await rig.Readers.WaitCardAsync(true, rig.Token);
            // Key and FileId go into every request; the row's extra parameter, Segment or
            // ApplicationId, is added only when given. For example, the Legic StructureSettings
            // row asks about segment 0 and expects a Stamp key back.
            var parameters = new ParameterList(new Parameter("Key", Rig.DesKey), new Parameter("FileId", "01"));
            if (parameter != "") parameters.Add(parameter, value);

            // The row's action name is parsed into the MediaInformationAction member of the same
            // name.
            var data = await reader.GetMediaInformationExtendedAsync(new MediaInformationRequest((MediaInformationAction)Enum.Parse(typeof(MediaInformationAction), action), media, parameters), rig.Token);

            Assert.Contains(key, data.Keys().ToList());
        }

        private static IMediaTypeDataList TypeData(string type, int address, int length)
        {
            // Every parameter any tested media type uses is set, so one list serves all of them;
            // only Address and Key vary, Key being the MIFARE Classic key for MifareClassic and
            // the DES key otherwise.
            var p = new ParameterList(new Parameter("Address", address.ToString()), new Parameter("Stamp", "ABCD"), new Parameter("ApplicationId", "010203"),
                new Parameter("FileId", "1"), new Parameter("KeyNumber", "1"), new Parameter("BlockId", "4"), new Parameter("KeyType", "A"),
                new Parameter("Key", type == "MifareClassic" ? Rig.ClassicKey : Rig.DesKey));
            return new MediaTypeDataList(new MediaTypeData(type, length, p));
        }

        /// <summary>
        /// Four items side by side: the number at address 0 with length 3, the text at 3 with
        /// length 7, the date at 10 with length 6, and tooLong back at 0 with length 2. Values are
        /// set only for writing; the read list carries null.
        /// </summary>
        private static IMediaDataList Items(string type, MediaAction action, bool values)
        {
            var dateTime = new DateTime(2026, 12, 10, 8, 30, 0);
            return new MediaDataList(
                new MediaData("number", action, new FormatData(new FormatNumber(BaseNumber.Bcd, FormatEndian.Little, BaseNumber.Bcd), FormatDataReturnedType.Number), TypeData(type, 0, 3), values ? (object)123456 : null),
                new MediaData("text", action, new FormatData(new FormatText(TextCharset.Utf8, BaseNumber.Bcd), FormatDataReturnedType.Text), TypeData(type, 3, 7), values ? "Zürich" : null),
                new MediaData("date", action, new FormatData(new FormatDateTime(BaseDateTime.Binary, "DDMMYYYYHHmm"), FormatDataReturnedType.DateTime), TypeData(type, 10, 6), values ? (object)dateTime : null),
                new MediaData("tooLong", action, new FormatData(new FormatText(TextCharset.Utf8, BaseNumber.Bcd), FormatDataReturnedType.Text), TypeData(type, 0, 2), values ? "too long" : null));
        }

        [Theory]
        [InlineData("Legic2000", "LegicPrime")]
        [InlineData("Legic2000", "MifareDesfire")]
        [InlineData("Legic2000", "MifareClassic")]
        [InlineData("Legic4000", "LegicPrime")]
        [InlineData("Legic4000", "MifareDesfire")]
        [InlineData("Legic4000", "MifareClassic")]
        [InlineData("Mifare", "MifareDesfire")]
        public async Task C5_ReadWriteMediaDataWithFormats(string model, string type)
        {
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;
            await rig.PlaceAsync(Rig.Card(type));
            var media = await rig.Readers.WaitCardAsync(true, rig.Token);

            // The write is awaited before the read starts, so the read sees what was written.
            var written = (await ReadWrite(reader, media, Items(type, MediaAction.Write, true), rig.Token)).MediaDatas.ToList();
            var read = (await ReadWrite(reader, media, Items(type, MediaAction.Read, false), rig.Token)).MediaDatas.ToList();

            Assert.Equal(new[] { MediaActionStatus.NoError, MediaActionStatus.NoError, MediaActionStatus.NoError }, written.Take(3).Select(d => d.Status));
            // The first three values fit: 123456 in BCD takes 3 bytes and "Zürich" in UTF-8 takes
            // 7, since ü takes 2. "too long" needs 8 bytes for a length of 2, so it must be
            // refused, and the number at address 0 must survive, as the read-back below expects.
            Assert.Equal(MediaActionStatus.DataFormatInvalid, written[3].Status);
            Assert.Equal(new object[] { 123456, "Zürich", new DateTime(2026, 12, 10, 8, 30, 0) }, read.Take(3).Select(d => d.Value));
        }

        private static Task<Quarevia.SDK.CardReader.EventArgs.ReadWriteMediaDataEventArgs> ReadWrite(ICardReader reader, IMediaInformation media, IMediaDataList items, CancellationToken token)
        {
            // The success callback completes the task with its event args and the failure callback
            // faults it with the callback's exception; TrySet keeps a second callback from
            // throwing, and WaitAsync stops waiting when the token cancels.
            var done = new TaskCompletionSource<Quarevia.SDK.CardReader.EventArgs.ReadWriteMediaDataEventArgs>();
            reader.ReadWriteMediaData(media, items, (s, e) => done.TrySetResult(e), (s, e) => done.TrySetException(e.Exception));
            return done.Task.WaitAsync(token);
        }

        [Theory]
        [InlineData("Legic2000")]
        [InlineData("Legic4000")]
        public async Task C6_UpdateMediaAddsAndDeletesALegicSegment(string model)
        {
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;
            // A master token is registered as security media, then taken away and its removal
            // awaited before the LEGIC card goes on, so that the reader holds the grant it needs
            // to add a segment.
            var master = Rig.MasterToken();
            await rig.PlaceAsync(master);
            await reader.AddSecurityMediaAsync(await rig.Readers.WaitCardAsync(true, rig.Token), rig.Token);
            rig.Remove(master);
            await rig.Readers.WaitCardRemovedAsync(rig.Token);
            var card = (LegicCard)Rig.Card("LegicPrime");
            await rig.PlaceAsync(card);
            var media = await rig.Readers.WaitCardAsync(true, rig.Token);
            // The two S rows end in 0x12 and 0x34, the stamp the test then expects; it starts with
            // 12, the prefix the master token grants.
            var segment = string.Join("\r\n", "[S_INFO1]", "S_TYPE=DATA", "S_DATA_LEN=4", "S_NUM=2", "S_OL=2", "S_CRYPT=0", "S_WRC=0", "S_RD=0", "S_DATA_WRP=0",
                "S0000=0|0|0|0|0|0|0|0|0x12|0", "S0001=0|0|0|0|0|0|0|0|0x34|0", "[S_DATA1]", "A0000=0|0|0|0|0|0|0|0|0xCA");
            var structure = new MediaTypeStructureList(new MediaTypeStructure("LegicPrime", Encoding.UTF8.GetBytes(segment), new ParameterList()));

            // Add is expected to put the segment after the card's own one, whose stamp is AB CD;
            // Delete with the same description must remove it again, leaving the single original
            // segment.
            await reader.UpdateMediaAsync(media, new MediaDataList(), new MediaStructureList(new MediaStructure("add", MediaStructureAction.Add, structure)), rig.Token);
            Assert.Equal(new byte[] { 0x12, 0x34 }, card.Segments.Last().Stamp);
            await reader.UpdateMediaAsync(media, new MediaDataList(), new MediaStructureList(new MediaStructure("delete", MediaStructureAction.Delete, structure)), rig.Token);
            Assert.Single(card.Segments);
        }

        [Theory]
        [InlineData("Legic2000")]
        [InlineData("Mifare")]
        public async Task C6_UpdateMediaRunsADesfireChipManScript(string model)
        {
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;
            var card = (DesfireCard)Rig.Card("MifareDesfire");
            await rig.PlaceAsync(card);
            var media = await rig.Readers.WaitCardAsync(true, rig.Token);
            // $PICC and $APP are filled in from the parameters below; the script creates
            // application $APP, creates file 01 in it and writes CAFEBABE to that file.
            var script = "DesfireAuth,000000,$PICC,00\r\nDesfireCreateApp,$APP,0B,81\r\nDesfireSelectApp,$APP\r\n" +
                         "DesfireAuth,$APP,00000000000000000000000000000000,00\r\nDesfireCreateStdDataFile,01,00,EEEE,040000\r\nDesfireWriteData,01,000000,040000,CAFEBABE\r\n";
            var structure = new MediaTypeStructureList(new MediaTypeStructure("MifareDesfire", Encoding.UTF8.GetBytes(script),
                new ParameterList(new Parameter("$PICC", Rig.DesKey), new Parameter("$APP", "060504"))));

            // The callback form is used because its event args give each structure's status.
            var done = new TaskCompletionSource<Quarevia.SDK.CardReader.EventArgs.UpdateMediaEventArgs>();
            reader.UpdateMedia(media, new MediaDataList(), new MediaStructureList(new MediaStructure("script", MediaStructureAction.Execute, structure)),
                (s, e) => done.TrySetResult(e), (s, e) => done.TrySetException(e.Exception));

            Assert.Equal(MediaActionStatus.NoError, (await done.Task.WaitAsync(rig.Token)).MediaStructures[0].Status);
            // Checks the card directly with DESFire native commands: select application (0x5A) 06
            // 05 04 must answer the status 00, and read data (0xBD) of file 1, offset 0, length 4
            // answers a status byte and the data; Skip(1) drops that second status, giving 00 CA
            // FE BA BE.
            Assert.Equal(new byte[] { 0x00, 0xCA, 0xFE, 0xBA, 0xBE }, card.Process(new byte[] { 0x5A, 0x06, 0x05, 0x04 }).Concat(card.Process(new byte[] { 0xBD, 1, 0, 0, 0, 4, 0, 0 }).Skip(1)));
        }

        [Theory]
        [InlineData("Legic2000", null)]
        [InlineData("Legic4000", null)]
        [InlineData("Mifare", typeof(NotSupportedException))]
        public async Task C7_AddSecurityMedia(string model, Type refused)
        {
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;
            // The NFC reader takes only DESFire cards, so the Mifare row places one; the Legic
            // rows place a master token.
            await rig.PlaceAsync(model == "Mifare" ? Rig.Card("MifareDesfire") : Rig.MasterToken());
            var media = await rig.Readers.WaitCardAsync(true, rig.Token);

            var adding = reader.AddSecurityMediaAsync(media, rig.Token);

            // A null refused type means the reader must accept the card.
            if (refused == null) await adding;
            else await Assert.ThrowsAsync(refused, () => adding);
        }

        [Theory]
        [InlineData("Legic2000", "6.0.0.0", "Legic 2000")]
        [InlineData("Legic4000", "4.1.0.2", "Legic 4000")]
        [InlineData("Mifare", "", "Mifare")]
        public async Task C8_ReaderInformationSdkInformationAndConfiguration(string model, string firmware, string sdkModel)
        {
            var rig = await Rig.OpenedAsync(model);
            var reader = rig.Reader;

            var information = await reader.GetReaderInformationAsync(null, rig.Token);

            // The NFC reader reports no firmware, so a null is compared as an empty string.
            Assert.Equal(firmware, information.Firmware ?? "");
            Assert.Equal(model, information.Configuration.ModelType);
            Assert.Equal(sdkModel, reader.SdkInformation.Model);
            Assert.Equal(model, reader.ReaderConfiguration.ModelType);
        }
    }
}
