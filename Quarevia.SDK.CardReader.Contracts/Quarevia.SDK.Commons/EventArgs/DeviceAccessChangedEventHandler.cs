namespace Quarevia.SDK.Commons.EventArgs
{
    /// <summary>
    ///     Device Access Changed Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">DeviceAccessChangedEventArgs</param>
    public delegate void DeviceAccessChangedEventHandler(object sender, DeviceAccessChangedEventArgs e);
}
