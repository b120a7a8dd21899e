namespace Quarevia.SDK.Commons.EventArgs
{
    /// <summary>
    /// Defines a generic Device Access changed event handler.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">Associated arguments</param>
    public delegate void DeviceAccessChangedEventHandler(object sender, DeviceAccessChangedEventArgs e);
}
