namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.MediaData.Wrapper;

    /// <summary>
    /// MediaInformation event argument wrapper.
    /// </summary>
    internal static class MediaInformationEventArgsWrapper
    {
        /// <summary>
        /// Convert and check ManagerMediaInformationEventArgs in MediaInformationEventArgs.
        /// </summary>
        /// <param name="mediaInformationEventArgs">Input ManagerMediaInformationEventArgs.</param>
        /// <returns>MediaInformationEventArgs.</returns>
        public static MediaInformationEventArgs Convert(ManagerMediaInformationEventArgs mediaInformationEventArgs)
        {
            // The args object must not be null. A null MediaInformation is handled by
            // MediaInformationWrapper, not here.
            return new MediaInformationEventArgs()
                       {
                           MediaInformation = MediaInformationWrapper.Convert(mediaInformationEventArgs.MediaInformation)
                       };
        }

        /// <summary>
        /// Convert and check MediaInformationEventArgs in ManagerMediaInformationEventArgs.
        /// </summary>
        /// <param name="mediaInformationEventArgs">Input MediaInformationEventArgs.</param>
        /// <returns>ManagerMediaInformationEventArgs.</returns>
        public static ManagerMediaInformationEventArgs Convert(MediaInformationEventArgs mediaInformationEventArgs)
        {
            // Mirror of the conversion above. Each direction builds a new args object instead of
            // changing the input.
            return new ManagerMediaInformationEventArgs()
                       {
                           MediaInformation = MediaInformationWrapper.Convert(mediaInformationEventArgs.MediaInformation)
                       };
        }
    }
}
