namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.MediaData.Wrapper;

    /// <summary>
    /// The media state event args wrapper.
    /// </summary>
    internal static class MediaStateChangedEventArgsWrapper
    {
        /// <summary>
        /// Convert and check the EventArgs ManagerMediaStateChangedEventArgs in EventArgs MediaStateChangedEventArgs.
        /// </summary>
        /// <param name="mediaStateChangedEventArgs">The EventArgs ManagerMediaStateChangedEventArgs to convert and check.</param>
        /// <returns>Returns the EventArgs MediaStateChangedEventArgs.</returns>
        public static MediaStateChangedEventArgs Convert(ManagerMediaStateChangedEventArgs mediaStateChangedEventArgs)
        {
            // Information is converted before state. An exception from either conversion stops the
            // whole conversion and no args object is returned.
            return new MediaStateChangedEventArgs()
            {
                MediaInformation = MediaInformationWrapper.Convert(mediaStateChangedEventArgs.MediaInformation),
                MediaState = MediaStateWrapper.Convert(mediaStateChangedEventArgs.MediaState)
            };
        }

        /// <summary>
        /// Convert and check the EventArgs MediaStateChangedEventArgs in EventArgs ManagerMediaStateChangedEventArgs.
        /// </summary>
        /// <param name="mediaStateChangedEventArgs">The EventArgs MediaStateChangedEventArgs to convert and check.</param>
        /// <returns>Returns the EventArgs ManagerMediaStateChangedEventArgs.</returns>
        public static ManagerMediaStateChangedEventArgs Convert(MediaStateChangedEventArgs mediaStateChangedEventArgs)
        {
            // Same two-field mapping toward the manager type. The input must not be null.
            return new ManagerMediaStateChangedEventArgs()
            {
                MediaInformation = MediaInformationWrapper.Convert(mediaStateChangedEventArgs.MediaInformation),
                MediaState = MediaStateWrapper.Convert(mediaStateChangedEventArgs.MediaState)
            };
        }
    }
}
