// Stand-in for the terminal's NFC controller (the Android NFC adapter and its IsoDep tags): a card placed on it is
// reported by MediaAdded, a card taken away by MediaRemoved; frames transmitted to a connected card go to the card.
using System;
using Quarevia.SDK.CardReader.Contracts.Access.MediaAccess;
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.Stubs.Devices.Cards;

namespace Quarevia.Stubs.Devices.Nfc
{
    public class SimulatedNfcReader : IMediaAccessReader
    {
        private CardAccess _card;

        public string Name { get; set; }

        public event MediaAddedEventHandler MediaAdded;

        public event MediaRemovedEventHandler MediaRemoved;

        /// <summary>Subscribes the handlers; a card already on the reader is reported at once.</summary>
        public void Initialize(MediaAddedEventHandler mediaAdded, MediaRemovedEventHandler mediaRemoved)
        {
            MediaAdded += mediaAdded;
            MediaRemoved += mediaRemoved;
            var card = _card;
            if (card != null && mediaAdded != null) mediaAdded(this, new MediaAddedEventArgs { MediaAccess = card });
        }

        /// <summary>Places a card in the field (a card already there is taken away first).</summary>
        public void Place(DesfireCard card)
        {
            Remove();
            _card = new CardAccess(card);
            var handler = MediaAdded;
            if (handler != null) handler(this, new MediaAddedEventArgs { MediaAccess = _card });
        }

        /// <summary>Takes the card out of the field.</summary>
        public void Remove()
        {
            var card = _card;
            if (card == null) return;
            _card = null;
            card.Present = false;
            var handler = MediaRemoved;
            if (handler != null) handler(this, new MediaRemovedEventArgs { MediaAccess = card });
        }

        private class CardAccess : IMediaAccess, IMediaAccessConnection
        {
            private readonly DesfireCard _card;

            public CardAccess(DesfireCard card)
            {
                _card = card;
                Present = true;
            }

            public bool Present { get; set; }

            public string MediaTechnology
            {
                get { return "IsoDep"; }
            }

            public IMediaAccessConnection Connect()
            {
                if (!Present) throw new InvalidOperationException("Tag was lost.");
                return this;
            }

            public bool Compare(IMediaAccess mediaAccess)
            {
                return ReferenceEquals(this, mediaAccess);
            }

            public bool Transmit(byte[] dataToSend, out byte[] dataReceived)
            {
                dataReceived = Present ? _card.Process(dataToSend) : new byte[0];
                return Present;
            }

            public bool GetStandardUid(out string uid)
            {
                uid = Present ? BitConverter.ToString(_card.Uid).Replace("-", string.Empty) : null;
                return Present;
            }

            public void Disconnect()
            {
            }
        }
    }
}
