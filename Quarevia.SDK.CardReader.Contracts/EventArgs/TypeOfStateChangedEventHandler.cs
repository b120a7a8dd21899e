namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Type Of State Changed Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">ReaderTypeOfStateChangedEventArgs</param>
    public delegate void TypeOfStateChangedEventHandler(object sender, ReaderTypeOfStateChangedEventArgs e);
}
