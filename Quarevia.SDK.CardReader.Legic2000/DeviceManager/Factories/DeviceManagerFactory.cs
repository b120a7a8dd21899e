/*
 * Builds device managers from four injected dependencies, which the constructor checks and keeps
 * for the factory's lifetime. Each Create call then makes a new manager. The command-set factory
 * and the segment-list parser are passed as they are, so every manager gets the same instances.
 * The DESFire and MIFARE Classic commands are built fresh for each manager.
 */
using System;
using Quarevia.SDK.CardReader.Commons.DeviceManager;
using Quarevia.SDK.CardReader.Commons.DeviceManager.Factories;
using Quarevia.SDK.CardReader.Commons.Structure.Parser;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Factories;
using Quarevia.SDK.CardReader.Legic2000.MifareClassic.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

namespace Quarevia.SDK.CardReader.Legic2000.DeviceManager.Factories
{
    public class DeviceManagerFactory : IDeviceManagerFactory
    {
        private readonly ICommandSet2000Factory _commandSet2000Factory;
        private readonly IDesfireCommandFactory _desfireCommandFactory;
        private readonly IMifareClassicCommandFactory _mifareClassicCommandFactory;
        private readonly ITxpDataSegmentListParser _dataSegmentListParser;

        /// <summary>
        /// Throws ArgumentNullException on the first null argument, in parameter order, so no field
        /// is ever set to null.
        /// </summary>
        public DeviceManagerFactory(ICommandSet2000Factory commandSet2000Factory,
            IDesfireCommandFactory desfireCommandFactory, IMifareClassicCommandFactory mifareClassicCommandFactory,
            ITxpDataSegmentListParser dataSegmentListParser)
        {
            if (commandSet2000Factory == null)
            {
                throw new ArgumentNullException("commandSetFactory");
            }

            if (desfireCommandFactory == null)
            {
                throw new ArgumentNullException("desfireCommandFactory");
            }

            if (mifareClassicCommandFactory == null)
            {
                throw new ArgumentNullException("mifareClassicCommandFactory");
            }

            if (dataSegmentListParser == null)
            {
                throw new ArgumentNullException("dataSegmentListParser");
            }

            _commandSet2000Factory = commandSet2000Factory;
            _desfireCommandFactory = desfireCommandFactory;
            _mifareClassicCommandFactory = mifareClassicCommandFactory;
            _dataSegmentListParser = dataSegmentListParser;
        }

        /// <summary>
        /// Only the DESFire command receives the given logging service. The MIFARE Classic
        /// factory's Create takes no arguments, and the command-set factory itself, not a product
        /// of it, goes to the manager.
        /// </summary>
        public IDeviceManager Create(ILoggingService loggingService)
        {
            return new DeviceManager(_commandSet2000Factory, _desfireCommandFactory.Create(loggingService),
                _mifareClassicCommandFactory.Create(), _dataSegmentListParser);
        }
    }
}
