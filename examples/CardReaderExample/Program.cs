// Example of the card-reader SDK calls: init the readers from the media types, open them, wait for a card, write and
// read a data item, close. The terminal's serial and NFC ports are simulated (stubs/Devices) with a Legic 2000 reader
// on the serial port and a LEGIC prime card holding one segment (stamp AB CD) presented after a moment.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.CardReader;
using Quarevia.SDK.CardReader.CardReader;
using Quarevia.SDK.CardReader.FormatData;
using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.Utils;
using Quarevia.Stubs.Devices;
using Quarevia.Stubs.Devices.Cards;
using Quarevia.Stubs.Devices.Legic2000;
using Quarevia.Stubs.Devices.Nfc;

var serial = new SimulatedLegic2000Reader();
var access = new SimulatedAccessFactory();
access.Plug("Serial", null, serial);
access.Plug("Nfc", null, new SimulatedNfcReader());

var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
var readers = new CardReaders(access);
readers.ReaderStateChanged += (sender, e) => Console.WriteLine($"{((ICardReader)sender).ReaderConfiguration.PortType}: {e.State.State}");

await readers.InitAsync(new[] { new CardReaderExtensions.MediaType("LegicPrime", null) }, cancel);
await readers.OpenAsync(cancel);
await readers.WaitAnyActiveAsync(cancel);

var card = new LegicCard(new byte[] { 0x11, 0x22, 0x33, 0x44 }, false);
card.Add(new LegicSegment(0x40, new byte[] { 0xAB, 0xCD }, new byte[16]));
_ = Task.Delay(500).ContinueWith(t => serial.Place(card));
var media = await readers.WaitCardAsync(true, cancel);
Console.WriteLine($"Card {media.Uid} ({media.MediaTechnology})");

// one data item: a 4-byte BCD number at address 0 of the segment with stamp AB CD
IMediaDataList Item(MediaAction action, object value) => new MediaDataList(new MediaData("counter", action,
    new FormatData(new FormatNumber(BaseNumber.Bcd, FormatEndian.Big, BaseNumber.Bcd), FormatDataReturnedType.Number),
    new MediaTypeDataList(new MediaTypeData("LegicPrime", 4, new ParameterList(new Parameter("Stamp", "ABCD"), new Parameter("Address", "0")))), value));
Task<IMediaData> ReadWrite(ICardReader reader, IMediaDataList items)
{
    var done = new TaskCompletionSource<IMediaData>();
    reader.ReadWriteMediaData(media, items, (s, e) => done.TrySetResult(e.MediaDatas[0]), (s, e) => done.TrySetException(e.Exception));
    return done.Task;
}

foreach (var reader in readers)
{
    if ((await reader.GetMediaInformationAsync(cancel))?.Uid != media.Uid) continue; // the reader holding the card
    var written = await ReadWrite(reader, Item(MediaAction.Write, 1234));
    var read = await ReadWrite(reader, Item(MediaAction.Read, null));
    Console.WriteLine($"Written: {written.Status}; read: {read.Value} ({read.Status})");
}

await readers.CloseAsync(cancel);
