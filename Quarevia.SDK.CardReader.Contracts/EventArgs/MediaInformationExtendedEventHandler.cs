using System;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Media Information Extended Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">MediaInformationExtendedEventArgs</param>
    public delegate void MediaInformationExtendedEventHandler(object sender, MediaInformationExtendedEventArgs e);
}
