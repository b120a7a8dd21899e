using Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using Legic2000Device = Quarevia.SDK.CardReader.Legic2000.CardReaderDevice.CardReaderDevice;
using Legic4000Device = Quarevia.SDK.CardReader.Legic4000.CardReaderDevice.CardReaderDevice;
using MifareDevice = Quarevia.SDK.CardReader.Mifare.CardReaderDevice.CardReaderDevice;

namespace Quarevia.SDK.CardReader.Manager.CardReaderDevice.Factories
{
    /// <summary>
    /// Creates the card reader device of a reader model
    /// </summary>
    internal class CardReaderDeviceFactory
    {
        /// <returns>The device of the model, or null when the model is unknown.</returns>
        public ICardReaderDevice Create(string modelType)
        {
            // The switch matches each device's own CardReaderType constant with ordinal,
            // case-sensitive comparison; a null or unmatched model falls to default and yields
            // null.
            switch (modelType)
            {
                case Legic2000Device.CardReaderType:
                    return new Legic2000Device();
                case Legic4000Device.CardReaderType:
                    return new Legic4000Device();
                case MifareDevice.CardReaderType:
                    return new MifareDevice();
                default:
                    return null;
            }
        }
    }
}
