/*
 * Declares a factory whose parameterless Create yields IDeviceCommandManager instances.
 */
namespace Quarevia.SDK.Commons.DeviceCommand.Factories
{
    public interface IDeviceCommandManagerFactory
    {
        IDeviceCommandManager Create();

    }
}
