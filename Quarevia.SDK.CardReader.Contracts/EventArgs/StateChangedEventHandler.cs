namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     State Changed Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">ReaderStateChangedEventArgs</param>
    public delegate void StateChangedEventHandler(object sender, ReaderStateChangedEventArgs e);
}
