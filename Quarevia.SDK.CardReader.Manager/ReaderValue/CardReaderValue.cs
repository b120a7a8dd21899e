/*
 * Holds a reader device together with its manager-side configuration, last known state and a
 * validity flag; every member is a plain settable property with no checks.
 */
using Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.Manager.ReaderValue
{
    internal class CardReaderValue : ICardReaderValue
    {
        public ICardReaderDevice CardReaderDevice { get; set; }
        public ManagerReaderConfiguration Configuration { get; set; }
        public ManagerReaderState State { get; set; }
        public bool Valid { get; set; }
    }
}
