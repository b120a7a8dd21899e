namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Media Added Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">MediaAddedEventArgs</param>
    public delegate void MediaAddedEventHandler(object sender, MediaAddedEventArgs e);
}
