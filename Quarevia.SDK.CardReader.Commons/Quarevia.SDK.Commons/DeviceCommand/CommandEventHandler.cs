/*
 * Defines the event signature used for device command events, which carry CommandEventArgs.
 */
namespace Quarevia.SDK.Commons.DeviceCommand
{
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
