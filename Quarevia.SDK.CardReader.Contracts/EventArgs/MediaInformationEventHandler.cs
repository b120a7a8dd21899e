using System;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Media Information Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">MediaInformationEventArgs</param>
    public delegate void MediaInformationEventHandler(object sender, MediaInformationEventArgs e);
}
