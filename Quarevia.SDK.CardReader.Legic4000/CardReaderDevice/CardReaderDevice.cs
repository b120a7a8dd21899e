/*
 * Builds a Legic4000 card reader by wiring a fixed set of factories into the base device, then
 * exposes the ICardReaderDevice contract through explicit interface members that each forward to
 * the inherited member of the same name. The constructor creates a command manager, a parameters
 * factory, and a device manager factory fed with the Legic command set factory, a DESFire command
 * factory, a MIFARE Classic command factory and a segment list parser. The DESFire cipher factory
 * receives random, SHA-1, Triple DES and AES crypto factories. The forwarding members add no
 * checks, state or ordering of their own. Callbacks and exception callbacks reach the base class
 * unchanged.
 */
using System;

using Quarevia.SDK.CardReader.Commons.CardReaderDevice;
using Quarevia.SDK.CardReader.Commons.DeviceManager.Factories;
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.CardReader.Commons.Structure.Parser;
using Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.ReaderState;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Factories;
using Quarevia.SDK.CardReader.Legic4000.DeviceManager.Factories;
using Quarevia.SDK.CardReader.Legic4000.MifareClassic.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;
using Quarevia.SDK.Commons.DeviceCommand;
using Quarevia.SDK.Commons.DeviceCommand.Factories;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000;
using Quarevia.SDK.CardReader.Commons.Cryptography.Sha1.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.TripleDes.Factories;
using Quarevia.SDK.CardReader.Commons.Cryptography.Aes.Factories;

namespace Quarevia.SDK.CardReader.Legic4000.CardReaderDevice
{
    /// <summary>
    /// Because the interface members are implemented explicitly, they are reachable only through an
    /// ICardReaderDevice reference; calls made on the class type bind to the base members directly.
    /// </summary>
    public class CardReaderDevice : BaseCardReaderDevice, ICardReaderDevice
    {
        /// <summary>
        /// A compile-time constant, so referencing assemblies embed the value when they are built.
        /// </summary>
        public const string CardReaderType = "Legic4000";
        /// <summary>
        /// Every dependency is created here with new, so each device instance owns its own command
        /// manager, factories and parser, and there is no way to substitute them from outside.
        /// </summary>
        public CardReaderDevice( ) : base( new DeviceCommandManager( ),
                                           new DeviceCommandParametersFactory( ),
                                           new DeviceManagerFactory( new CommandSetLegic4000Factory( ),
                                                                     new DesfireCommandFactory( new DesfireCommandSet( new
                                                                                                                       DesfireCipherFactory( new RandomFactory( ),
                                                                                                                                             new Sha1CryptoFactory( ),
                                                                                                                                             new TripleDESCryptoFactory( ),
                                                                                                                                             new AesCryptoFactory( ) ) ) ),
                                                                     new MifareClassicCommandFactory( ),
                                                                     new TxpDataSegmentListParser( ) ) )
        {
        }
        /// <summary>
        /// Configuration and both callbacks pass through untouched; any validation of them happens
        /// in the base class.
        /// </summary>
        void ICardReaderDevice.Init( IReaderDeviceConfiguration configuration, EventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.Init( configuration, callback, exceptionCallback );
        }

        void ICardReaderDevice.Open( EventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.Open( callback, exceptionCallback );
        }

        void ICardReaderDevice.Close( EventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.Close( callback, exceptionCallback );
        }

        void ICardReaderDevice.GetMediaInformation( MediaInformationEventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.GetMediaInformation( callback, exceptionCallback );
        }

        /// <summary>
        /// Unlike GetMediaInformation, this variant also takes a request object that it hands to
        /// the base call.
        /// </summary>
        void ICardReaderDevice.GetMediaInformationExtended( IMediaInformationRequest request, MediaInformationExtendedEventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.GetMediaInformationExtended( request, callback, exceptionCallback );
        }

        /// <summary>
        /// The media information and the data and structure lists are passed on as given, in the
        /// same order the base method expects.
        /// </summary>
        void ICardReaderDevice.UpdateMedia( IMediaInformation mediaInformation, IMediaDataList mediasData, IMediaStructureList mediaStructures, UpdateMediaEventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.UpdateMedia( mediaInformation, mediasData, mediaStructures, callback, exceptionCallback );
        }

        void ICardReaderDevice.AddSecurityMedia( IMediaInformation mediaInformation, EventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.AddSecurityMedia( mediaInformation, callback, exceptionCallback );
        }

        void ICardReaderDevice.GetReaderInformation( ReaderInformationEventHandler callback, ExceptionEventHandler exceptionCallback )
        {
            base.GetReaderInformation( callback, exceptionCallback );
        }

        /// <summary>
        /// Returns the inherited SdkInformation, so the interface and the class report the same
        /// object.
        /// </summary>
        IReaderSdkInformation ICardReaderDevice.SdkInformation
        {
            get
            {
                return SdkInformation;
            }
        }

        /// <summary>
        /// Add and remove target the inherited member, so a handler attached through the interface
        /// and one attached through the class share one invocation list; removing through either
        /// side detaches it.
        /// </summary>
        event MediaStateChangedEventHandler ICardReaderDevice.MediaStateChanged
        {
            add
            {
                MediaStateChanged += value;
            }
            remove
            {
                MediaStateChanged -= value;
            }
        }

        event StateChangedEventHandler ICardReaderDevice.ReaderStateChanged
        {
            add
            {
                ReaderStateChanged += value;
            }
            remove
            {
                ReaderStateChanged -= value;
            }
        }

        event TypeOfStateChangedEventHandler ICardReaderDevice.ReaderTypeOfStateChanged
        {
            add
            {
                ReaderTypeOfStateChanged += value;
            }
            remove
            {
                ReaderTypeOfStateChanged -= value;
            }
        }

        /// <summary>
        /// Read-only view of the inherited reader state; the interface offers no setter.
        /// </summary>
        IReaderState ICardReaderDevice.ReaderState
        {
            get { return ReaderState; }
        }
    }
}
