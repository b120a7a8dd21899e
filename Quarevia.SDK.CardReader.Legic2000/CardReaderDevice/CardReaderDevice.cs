/*
 * Exposes a Legic 2000 reader through ICardReaderDevice by building a fixed graph of command
 * factories in the constructor and passing it to BaseCardReaderDevice. Every interface method,
 * property and event is implemented explicitly and forwards unchanged to the same-named member the
 * class inherits. This class adds no checks or state of its own. The DESFire command set gets its
 * own cipher factory, built from random, SHA-1, Triple DES and AES factories. The Legic
 * command-set factory, Mifare Classic command factory and segment-list parser are passed alongside
 * it.
 */
using  Quarevia.SDK.CardReader.Commons.CardReaderDevice;
using  Quarevia.SDK.CardReader.Commons.DeviceManager.Factories;
using  Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using  Quarevia.SDK.CardReader.Contracts.EventArgs;
using  Quarevia.SDK.CardReader.Contracts.MediaData;
using  Quarevia.SDK.CardReader.Contracts.MediaInformation;
using  Quarevia.SDK.CardReader.Contracts.ReaderData;
using  Quarevia.SDK.CardReader.Contracts.ReaderState;
using  Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Factories;
using  Quarevia.SDK.CardReader.Legic2000.DeviceManager.Factories;
using  Quarevia.SDK.CardReader.Legic2000.MifareClassic.Factories;
using  Quarevia.SDK.CardReader.Mifare.MifareDESFire;
using  Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories;
using  Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;
using  Quarevia.SDK.Commons.DeviceCommand;
using  Quarevia.SDK.Commons.DeviceCommand.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;
using Quarevia.SDK.CardReader.Commons.Structure.Parser;
namespace Quarevia.SDK.CardReader.Legic2000.CardReaderDevice
{
    /// <summary>
    /// Because the interface members are explicit, code holding an ICardReaderDevice reaches the
    /// inherited members only through these forwards. Code holding a CardReaderDevice calls the
    /// inherited members directly.
    /// </summary>
    public class CardReaderDevice : BaseCardReaderDevice, ICardReaderDevice
    {
        /// <summary>
        /// Being const, its value is copied into every referencing assembly at compile time, so
        /// those assemblies must be rebuilt if it changes.
        /// </summary>
        public const string CardReaderType = "Legic2000";       

        /// <summary>
        /// Every dependency is created with new, so each device instance gets its own factories and
        /// cipher objects. Using a different implementation means changing this chain or adding
        /// another constructor.
        /// </summary>
        public CardReaderDevice()
            : base(new DeviceCommandManager(), new DeviceCommandParametersFactory(), new DeviceManagerFactory(
                                                new CommandSet2000Factory(),
                                                new DesfireCommandFactory(
                                                    new DesfireCommandSet(
                                                        new DesfireCipherFactory(
                                                            new RandomFactory(), new Sha1CryptoFactory(), new TripleDESCryptoFactory(), 
                                                            new AesCryptoFactory()
                                                        )
                                                    )
                                                ),
                                                new MifareClassicCommandFactory(),
                                                new TxpDataSegmentListParser()
                                            )
                  )
        {
        }


        /// <summary>
        /// The method returns nothing, so completion and failure reach the caller only through
        /// callback and exceptionCallback, which are passed on as given.
        /// </summary>
        void ICardReaderDevice.Init(IReaderDeviceConfiguration configuration, System.EventHandler callback,
                                    ExceptionEventHandler exceptionCallback)
        {
            Init(configuration, callback, exceptionCallback);
        }


        void ICardReaderDevice.Open(System.EventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            Open(callback, exceptionCallback);
        }

        void ICardReaderDevice.Close(System.EventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            Close(callback, exceptionCallback);
        }


        void ICardReaderDevice.GetMediaInformation(MediaInformationEventHandler callback,
                                                   ExceptionEventHandler exceptionCallback)
        {
            GetMediaInformation(callback, exceptionCallback);
        }

        void ICardReaderDevice.GetMediaInformationExtended(IMediaInformationRequest request,
                                                           MediaInformationExtendedEventHandler callback,
                                                           ExceptionEventHandler exceptionCallback)
        {
            GetMediaInformationExtended(request, callback, exceptionCallback);
        }

        /// <summary>
        /// All five arguments are forwarded in the same order, so the media information, data list
        /// and structure list must already match each other when they arrive here.
        /// </summary>
        void ICardReaderDevice.UpdateMedia(IMediaInformation mediaInformation, IMediaDataList mediasData,
                                           IMediaStructureList mediaStructures, UpdateMediaEventHandler callback,
                                           ExceptionEventHandler exceptionCallback)
        {
            UpdateMedia(mediaInformation, mediasData, mediaStructures, callback, exceptionCallback);
        }

        void ICardReaderDevice.AddSecurityMedia(IMediaInformation mediaInformation, System.EventHandler callback,
                                                ExceptionEventHandler exceptionCallback)
        {
            AddSecurityMedia(mediaInformation, callback, exceptionCallback);
        }

        void ICardReaderDevice.GetReaderInformation(ReaderInformationEventHandler callback,
                                                    ExceptionEventHandler exceptionCallback)
        {
            GetReaderInformation(callback, exceptionCallback);
        }


        /// <summary>
        /// The getter reads the inherited value at each access rather than caching it.
        /// </summary>
        IReaderSdkInformation ICardReaderDevice.SdkInformation
        {
            get { return SdkInformation; }
        }

        IReaderState ICardReaderDevice.ReaderState
        {
            get { return ReaderState; }
        }

        /// <summary>
        /// These accessors add and remove the handler on the inherited event. Handlers subscribed
        /// through the interface therefore fire whenever the base class raises MediaStateChanged.
        /// </summary>
        event MediaStateChangedEventHandler ICardReaderDevice.MediaStateChanged
        {
            add { MediaStateChanged += value; }
            remove { MediaStateChanged -= value; }
        }

        event StateChangedEventHandler ICardReaderDevice.ReaderStateChanged
        {
            add { ReaderStateChanged += value; }
            remove { ReaderStateChanged -= value; }
        }

        event TypeOfStateChangedEventHandler ICardReaderDevice.ReaderTypeOfStateChanged
        {
            add { ReaderTypeOfStateChanged += value; }
            remove { ReaderTypeOfStateChanged -= value; }
        }
    }
}
