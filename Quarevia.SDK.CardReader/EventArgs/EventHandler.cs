namespace Quarevia.SDK.CardReader.EventArgs {

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.GetReaderInformation"/> event.
    /// </summary>
    public delegate void CardReaderInformationEventHandler(object sender, ReaderInformationEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader"/> Exception event.
    /// </summary>
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.GetMediaInformation"/> event.
    /// </summary>
    public delegate void MediaInformationEventHandler(object sender, MediaInformationEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.GetMediaInformationExtended"/> event.
    /// </summary>
    public delegate void MediaInformationExtendedEventHandler(object sender, MediaInformationExtendedEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.MediaStateChanged"/> event.
    /// </summary>
    public delegate void MediaStateChangedEventHandler(object sender, MediaStateChangedEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.ReadWriteMediaData"/> event.
    /// </summary>
    public delegate void ReadWriteMediaDataEventHandler(object sender, ReadWriteMediaDataEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.ReaderStateChanged"/> event.
    /// </summary>
    public delegate void StateChangedEventHandler(object sender, ReaderStateChangedEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.ReaderTypeOfStateChanged"/> event.
    /// </summary>
    public delegate void TypeOfStateChangedEventHandler(object sender, ReaderTypeOfStateChangedEventArgs e);

    /// <summary>
    ///  Represents the method that handles the <see cref="ICardReader.UpdateMedia"/> event.
    /// </summary>
    public delegate void UpdateMediaEventHandler(object sender, UpdateMediaEventArgs e);
}
