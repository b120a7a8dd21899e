/*
 * Declares a factory that builds command parameters from the two command callbacks, an initial
 * state and optional integer arguments.
 */
namespace Quarevia.SDK.Commons.DeviceCommand.Factories
{
    public interface IDeviceCommandParametersFactory
    {
        IDeviceCommandParameters Create(CommandEventHandler commandToExecute, CommandEventHandler commandExecuted, DeviceCommandState state, params int[] arg);
    }
}
