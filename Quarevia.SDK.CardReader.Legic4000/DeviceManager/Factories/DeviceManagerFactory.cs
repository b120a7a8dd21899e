/*
 * Builds Legic4000 device managers from four dependencies, each checked for null at construction.
 * On each Create call it asks the DESFire factory (with the given logging service) and the MIFARE
 * Classic factory for command objects. It then hands those to a new DeviceManager, together with
 * the stored Legic4000 command-set factory and the stored segment-list parser.
 */
using System;

using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Factories;
using Quarevia.SDK.CardReader.Legic4000.MifareClassic.Factories;
using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

namespace Quarevia.SDK.CardReader.Legic4000.DeviceManager.Factories
{
	public class DeviceManagerFactory : Quarevia.SDK.CardReader.Commons.DeviceManager.Factories.IDeviceManagerFactory
	{
		private readonly ICommandSetLegic4000Factory _commandSetLegic4000Factory;
		private readonly IDesfireCommandFactory _desfireCommandFactory;
		private readonly IMifareClassicCommandFactory _mifareClassicCommandFactory;
		private readonly Quarevia.SDK.CardReader.Commons.Structure.Parser.ITxpDataSegmentListParser _dataSegmentListParser;

		public DeviceManagerFactory(ICommandSetLegic4000Factory commandSetLegic4000Factory,
		                            IDesfireCommandFactory desfireCommandFactory,
		                            IMifareClassicCommandFactory mifareClassicCommandFactory,
		                            Quarevia.SDK.CardReader.Commons.Structure.Parser.ITxpDataSegmentListParser
			dataSegmentListParser)
		{
			// Every dependency is required: a null one throws ArgumentNullException before any
			// field is assigned.
			if (commandSetLegic4000Factory == null)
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

			_commandSetLegic4000Factory = commandSetLegic4000Factory;
			_desfireCommandFactory = desfireCommandFactory;
			_mifareClassicCommandFactory = mifareClassicCommandFactory;
			_dataSegmentListParser = dataSegmentListParser;
		}

		public Quarevia.SDK.CardReader.Commons.DeviceManager.IDeviceManager Create(
			Quarevia.SDK.CardReader.Contracts.ReaderData.ILoggingService loggingService)
		{
			// The Legic4000 command-set factory is passed as is, not a product of it. The other
			// two factories are invoked again on every Create call, while the same parser instance
			// goes to every manager this factory creates.
			return new DeviceManager(_commandSetLegic4000Factory,
			                         _desfireCommandFactory.Create(loggingService),
			                         _mifareClassicCommandFactory.Create(),
			                         _dataSegmentListParser);
		}
	}
}
