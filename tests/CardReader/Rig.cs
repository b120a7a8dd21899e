/*
 * Builds a simulated terminal for the card reader tests: an access factory serving a serial reader
 * of the model and an NFC reader on any port name, the CardReaders over it, and the cards and keys
 * the tests use. A test opens a rig or takes the one shared per model, then places and removes
 * cards through it so that each card reaches the right simulated reader. It then polls the
 * readers' state with Until until they have caught up. The key and application constants match the
 * media types, so the cards Card builds authenticate unless a test passes another key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.CardReader;
using Quarevia.SDK.CardReader.CardReader;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.ReaderState;
using Quarevia.Stubs.Devices;
using Quarevia.Stubs.Devices.Cards;
using Quarevia.Stubs.Devices.Legic2000;
using Quarevia.Stubs.Devices.Legic4000;
using Quarevia.Stubs.Devices.Nfc;

namespace Quarevia.Tests.CardReader
{
    /// <summary>A terminal with a serial reader of the model (a Legic 2000 one for "Mifare") and the NFC reader, and the cards of the tests.</summary>
    internal class Rig : IAsyncDisposable
    {
        public const string DesKey = "00112233445566778899AABBCCDDEEFF";
        public const string ClassicKey = "A0A1A2A3A4A5";
        public static readonly byte[] Stamp = { 0xAB, 0xCD };

        /// <summary>
        /// The media types handed to InitAsync; the DESFire and MIFARE Classic entries carry the
        /// application and keys that Card gives its cards.
        /// </summary>
        public static readonly CardReaderExtensions.MediaType[] MediaTypes =
        {
            new CardReaderExtensions.MediaType("LegicPrime", null),
            new CardReaderExtensions.MediaType("LegicAdvant", null),
            new CardReaderExtensions.MediaType("MifareDesfire", new Dictionary<string, string> { { "ApplicationId", "010203" }, { "KeyNumber", "1" }, { "Key", DesKey } }),
            new CardReaderExtensions.MediaType("MifareClassic", new Dictionary<string, string> { { "BlockId", "4" }, { "Key", ClassicKey }, { "KeyType", "A" } })
        };

        public readonly SimulatedAccessFactory Access = new SimulatedAccessFactory();
        public readonly SimulatedNfcReader Nfc = new SimulatedNfcReader();
        /// <summary>
        /// Holds a Legic4000Reader or a SimulatedLegic2000Reader as object; Place and Remove cast
        /// it back to the right one.
        /// </summary>
        public readonly object Serial;
        public readonly CardReaders Readers;
        public readonly string Model;
        /// <summary>
        /// One opening task per model, shared by the tests and guarded by locking the dictionary
        /// itself.
        /// </summary>
        private static readonly Dictionary<string, Task<Rig>> Opened = new Dictionary<string, Task<Rig>>();
        /// <summary>
        /// The card now on the reader, so that PlaceAsync can take it away first.
        /// </summary>
        private object _card;

        /// <summary>A token that cancels 60 s after it is asked for.</summary>
        public CancellationToken Token
        {
            // Each read makes a new source, so every call gets its own 60 s from that moment.
            get { return new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token; }
        }

        /// <summary>The opened rig of the model shared by the tests (readers go on polling their devices once opened).</summary>
        public static Task<Rig> OpenedAsync(string model)
        {
            lock (Opened)
            {
                // The first caller for a model creates and opens the rig. The continuation's Wait
                // rethrows a failed open, so the cached task fails as well and stays cached for
                // later callers.
                if (!Opened.ContainsKey(model))
                {
                    var rig = new Rig(model);
                    Opened[model] = rig.OpenAsync().ContinueWith(t => { t.Wait(); return rig; });
                }
                return Opened[model];
            }
        }

        public Rig(string model)
        {
            Model = model;
            Serial = model == "Legic4000" ? new Legic4000Reader() : (object)new SimulatedLegic2000Reader();
            // A null name is stored under "Serial/", the key Create falls back to, so the device
            // answers on any serial port name.
            Access.Plug("Serial", null, (Quarevia.SDK.Contracts.Access.IAccess)Serial);
            Access.Plug("Nfc", null, Nfc);
            Readers = new CardReaders(Access);
        }

        /// <summary>Inits from the media types and opens; returns the reader of the model.</summary>
        public async Task<ICardReader> OpenAsync()
        {
            await Readers.InitAsync(MediaTypes, Token);
            await Readers.OpenAsync(Token);
            // Waits until every reader reports Activate, so the tests start on fully open readers.
            await Until(() => Readers.All(r => r.ReaderState.TypeOfState == StateOfCardReaderType.Activate));
            return Reader;
        }

        public ICardReader Reader
        {
            // Mifare tests address the NFC reader, all others the serial one.
            get { return Readers.First(r => r.ReaderConfiguration.PortType == (Model == "Mifare" ? "Nfc" : "Serial")); }
        }

        public static object Card(string type, string key = DesKey)
        {
            // Any type other than the LEGIC and Classic names gives the DESFire card, whose
            // application 0x010203 matches the configured ApplicationId; key defaults to DesKey,
            // the configured key.
            switch (type)
            {
                case "LegicPrime":
                case "LegicAdvant":
                    // LegicAdvant only sets the card's flag; both kinds get one segment carrying
                    // Stamp and 32 zero bytes.
                    var legic = new LegicCard(new byte[] { 0x11, 0x22, 0x33, 0x44 }, type == "LegicAdvant");
                    legic.Add(new LegicSegment(0x40, Stamp, new byte[32]));
                    return legic;
                case "MifareClassic":
                    var classic = new MifareClassicCard(new byte[] { 0x55, 0x66, 0x77, 0x88 });
                    classic.SetKeys(1, ClassicKey.HexToByteArray(), ClassicKey.HexToByteArray());
                    return classic;
                default:
                    var desfire = new DesfireCard(new byte[] { 0x04, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66 }, DesKey.HexToByteArray());
                    desfire.AddApplication(0x010203, 0x0B, 0x02, key.HexToByteArray());
                    desfire.AddStandardFile(0x010203, 1, 0x00, 0x1111, new byte[32]);
                    return desfire;
            }
        }

        /// <summary>A LEGIC master token: its segment grants the segments whose stamps start with 12.</summary>
        public static LegicCard MasterToken()
        {
            var master = new LegicCard(new byte[] { 0x99, 0x88, 0x77, 0x66 }, false);
            master.Add(new LegicSegment(0x02, new byte[] { 0x12 }, new byte[8]));
            return master;
        }

        public void Place(object card)
        {
            _card = card;
            if (Model == "Mifare") Nfc.Place((DesfireCard)card);
            else if (Serial is Legic4000Reader) ((Legic4000Reader)Serial).Place(card);
            else if (card is LegicCard) ((SimulatedLegic2000Reader)Serial).Place((LegicCard)card);
            else if (card is MifareClassicCard) ((SimulatedLegic2000Reader)Serial).Place((MifareClassicCard)card);
            else ((SimulatedLegic2000Reader)Serial).Place((DesfireCard)card);
        }

        /// <summary>Places the card and waits until the reader has seen it (WaitCardAsync then finds it at once).</summary>
        public async Task PlaceAsync(object card)
        {
            // An earlier card is taken away and NoCard awaited first, so that the reader's state
            // changes again for the new card.
            if (_card != null)
            {
                Remove(_card);
                await Until(() => Reader.ReaderState.State == StateOfCardReader.NoCard);
            }
            Place(card);
            // CardNotAuthenticate also ends the wait, for cards whose key the reader lacks.
            await Until(() => Reader.ReaderState.State == StateOfCardReader.CardPresent || Reader.ReaderState.State == StateOfCardReader.CardNotAuthenticate);
        }

        public void Remove(object card)
        {
            _card = null;
            if (Model == "Mifare") Nfc.Remove();
            else if (Serial is Legic4000Reader) ((Legic4000Reader)Serial).Remove(card);
            else ((SimulatedLegic2000Reader)Serial).Remove();
        }

        /// <summary>Closes the readers so that they stop polling their devices.</summary>
        public async ValueTask DisposeAsync()
        {
            // Readers that were never initialised or are already closed are left alone.
            var open = Readers.Where(r => r.ReaderState.State != StateOfCardReader.Close && r.ReaderState.State != StateOfCardReader.NotInit).ToList();
            // At most 5 s is spent closing; a close still running after that is no longer awaited.
            await Task.WhenAny(Task.WhenAll(open.Select(r => r.CloseAsync(CancellationToken.None))), Task.Delay(TimeSpan.FromSeconds(5)));
        }

        public async Task Until(Func<bool> condition)
        {
            // Polls the condition every 20 ms until it holds.
            while (!condition())
            {
                await Task.Delay(20, Token);
            }
        }
    }
}
