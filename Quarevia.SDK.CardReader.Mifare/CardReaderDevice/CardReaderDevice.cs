/*
 * Mifare reader model. The class only wires BaseCardReaderDevice with a device command manager, a
 * parameters factory and a device manager factory. That factory's DESFire command set gets a
 * cipher factory built from random, SHA-1, Triple DES and AES factories.
 */
using Quarevia.SDK.CardReader.Commons.CardReaderDevice;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
using Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using Quarevia.SDK.CardReader.Mifare.DeviceManager.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;
using Quarevia.SDK.Commons.DeviceCommand;
using Quarevia.SDK.Commons.DeviceCommand.Factories;

namespace Quarevia.SDK.CardReader.Mifare.CardReaderDevice
{
    /// <summary>
    /// NFC card reader of Mifare DESFire cards (access type "Nfc")
    /// </summary>
    public class CardReaderDevice : BaseCardReaderDevice, ICardReaderDevice
    {
        /// <summary>
        /// CardReaderDeviceFactory matches the requested model type against this constant, so the
        /// string "Mifare" selects this device, and changing the value changes the model name that
        /// selects it.
        /// </summary>
        public const string CardReaderType = "Mifare";

        /// <summary>
        /// The constructor creates the whole dependency chain for each instance, so every device
        /// gets its own command set and crypto factories.
        /// </summary>
        public CardReaderDevice() : base(new DeviceCommandManager(),
                                         new DeviceCommandParametersFactory(),
                                         new DeviceManagerFactory(new DesfireCommandFactory(new DesfireCommandSet(
                                                                                                new DesfireCipherFactory(new RandomFactory(),
                                                                                                                         new Sha1CryptoFactory(),
                                                                                                                         new TripleDESCryptoFactory(),
                                                                                                                         new AesCryptoFactory())))))
        {
        }
    }
}
