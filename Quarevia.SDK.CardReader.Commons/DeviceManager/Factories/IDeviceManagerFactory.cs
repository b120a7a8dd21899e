/*
 * Declares a factory that builds an IDeviceManager around the logging service passed to it.
 */
using Quarevia.SDK.CardReader.Contracts.ReaderData;

namespace Quarevia.SDK.CardReader.Commons.DeviceManager.Factories
{
    public interface IDeviceManagerFactory
    {
        IDeviceManager Create(ILoggingService loggingService);
    }
}
