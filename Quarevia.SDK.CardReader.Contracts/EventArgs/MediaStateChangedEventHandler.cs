using System;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Media State Changed Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">MediaStateChangedEventArgs</param>
    public delegate void MediaStateChangedEventHandler(object sender, MediaStateChangedEventArgs e);
}
