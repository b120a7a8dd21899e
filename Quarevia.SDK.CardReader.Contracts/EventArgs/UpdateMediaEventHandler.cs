using System;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Update Media Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">UpdateMediaEventArgs</param>
    public delegate void UpdateMediaEventHandler(object sender, UpdateMediaEventArgs e);
}
