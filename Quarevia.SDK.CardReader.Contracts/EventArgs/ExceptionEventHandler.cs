using System;

namespace Quarevia.SDK.CardReader.Contracts.EventArgs
{
    /// <summary>
    ///     Exception Event Handler
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">ExceptionEventArgs</param>
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);
}
