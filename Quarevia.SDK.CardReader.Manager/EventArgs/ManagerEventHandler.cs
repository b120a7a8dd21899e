/*
 * Delegate types for the callbacks and events of ICardReaderManager. Each receives the sender and
 * one Manager event argument class, and the EventArgs wrappers fill several of those classes from
 * device event arguments.
 */
namespace Quarevia.SDK.CardReader.Manager.EventArgs
{
    public delegate void ManagerExceptionEventHandler(object sender, ManagerExceptionEventArgs e);

    public delegate void ManagerMediaInformationEventHandler(object sender, ManagerMediaInformationEventArgs e);

    public delegate void ManagerMediaInformationExtendedEventHandler(object sender, ManagerMediaInformationExtendedEventArgs e);

    public delegate void ManagerMediaStateChangedEventHandler(object sender, ManagerMediaStateChangedEventArgs e);

    public delegate void ManagerReaderInformationEventHandler(object sender, ManagerReaderInformationEventArgs e);

    /// <summary>
    /// The ReaderStateChanged event uses this delegate. Its argument class holds the same
    /// ManagerReaderState as the type-of-state arguments.
    /// </summary>
    public delegate void ManagerStateChangedEventHandler(object sender, ManagerReaderStateChangedEventArgs e);

    public delegate void ManagerTypeOfStateChangedEventHandler(object sender, ManagerReaderTypeOfStateChangedEventArgs e);

    public delegate void ManagerUpdateMediaEventHandler(object sender, ManagerUpdateMediaEventArgs e);
}
