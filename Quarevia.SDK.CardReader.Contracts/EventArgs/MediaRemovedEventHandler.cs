namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Media Removed Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">MediaRemovedEventArgs</param>
    public delegate void MediaRemovedEventHandler(object sender, MediaRemovedEventArgs e);
}
