namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Reader Information Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">ReaderInformationEventArgs</param>
    public delegate void ReaderInformationEventHandler(object sender, ReaderInformationEventArgs e);
}
