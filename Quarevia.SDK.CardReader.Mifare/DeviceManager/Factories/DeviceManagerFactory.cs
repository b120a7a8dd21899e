/*
 * Builds device managers for the Desfire reader: the Desfire command factory given once at
 * construction makes a new command on each Create call, bound to that call's logging service, and
 * a new DeviceManager wraps it.
 */
using System;

using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories;

namespace Quarevia.SDK.CardReader.Mifare.DeviceManager.Factories
{
    public class DeviceManagerFactory : Quarevia.SDK.CardReader.Commons.DeviceManager.Factories.IDeviceManagerFactory
    {
        private readonly IDesfireCommandFactory _desfireCommandFactory;

        public DeviceManagerFactory(IDesfireCommandFactory desfireCommandFactory)
        {
            // A missing factory fails here rather than at the first Create call.
            if (desfireCommandFactory == null)
            {
                throw new ArgumentNullException("desfireCommandFactory");
            }

            _desfireCommandFactory = desfireCommandFactory;
        }

        public Quarevia.SDK.CardReader.Commons.DeviceManager.IDeviceManager Create(
            Quarevia.SDK.CardReader.Contracts.ReaderData.ILoggingService loggingService)
        {
            return new DeviceManager(_desfireCommandFactory.Create(loggingService));
        }
    }
}
