namespace Quarevia.SDK.Commons.DeviceCommand
{
    /// <summary>
    /// Disabled is zero, so default(DeviceCommandState) is the disabled state.
    /// </summary>
    public enum DeviceCommandState
    {
        Disabled = 0,   //Disabled, has no effect.
        Always,           //Will execute commands either their automatically.
        Manual,         //Will wait for a manual call
        Delayed,        //Will automatically execute command after each delay.
    }
}
