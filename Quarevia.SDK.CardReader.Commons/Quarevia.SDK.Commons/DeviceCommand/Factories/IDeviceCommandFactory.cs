/*
 * Declares a factory that turns a set of command parameters into an IDeviceCommand.
 */
namespace Quarevia.SDK.Commons.DeviceCommand.Factories
{
    public interface IDeviceCommandFactory
    {
        IDeviceCommand GetDeviceCommand(IDeviceCommandParameters parameter);

    }
}
