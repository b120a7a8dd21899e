/*
 * Translates the extended media-information event arguments between the SDK's public type and the
 * Manager layer's type in both directions, using two Convert overloads chosen by argument type.
 * Each direction builds a new object and converts its two members through their own wrappers: the
 * request through MediaInformationRequestWrapper and the returned parameter list through
 * ParameterListWrapper.
 */
namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.MediaInformation.Wrapper;
    using Quarevia.SDK.CardReader.Utils.Wrapper;

    /// <summary>
    /// MediaInformationExtended event argument wrapper.
    /// </summary>
    internal static class MediaInformationExtendedEventArgsWrapper
    {
        /// <summary>
        /// Convert and check ManagerMediaInformationExtendedEventArgs in MediaInformationExtendedEventArgs.
        /// </summary>
        /// <param name="mediaInformationExtendedEventArgs">Input ManagerMediaInformationExtendedEventArgs.</param>
        /// <returns>MediaInformationExtendedEventArgs.</returns>
        public static MediaInformationExtendedEventArgs Convert(ManagerMediaInformationExtendedEventArgs mediaInformationExtendedEventArgs)
        {
            // The argument is dereferenced at once, so a null event-args object throws
            // NullReferenceException here. Null members are handed to the member wrappers
            // unchanged.
            return new MediaInformationExtendedEventArgs()
                       {
                           Request = MediaInformationRequestWrapper.Convert(mediaInformationExtendedEventArgs.Request),
                           Data = ParameterListWrapper.Convert(mediaInformationExtendedEventArgs.Data)
                       };
        }

        /// <summary>
        /// Convert and check MediaInformationExtendedEventArgs in ManagerMediaInformationExtendedEventArgs.
        /// </summary>
        /// <param name="mediaInformationExtendedEventArgs">Input MediaInformationExtendedEventArgs.</param>
        /// <returns>ManagerMediaInformationExtendedEventArgs.</returns>
        public static ManagerMediaInformationExtendedEventArgs Convert(MediaInformationExtendedEventArgs mediaInformationExtendedEventArgs)
        {
            // The same two members are converted with the opposite overloads of the same wrappers,
            // and no other field is set on the Manager object.
            return new ManagerMediaInformationExtendedEventArgs()
                       {
                           Request = MediaInformationRequestWrapper.Convert(mediaInformationExtendedEventArgs.Request),
                           Data = ParameterListWrapper.Convert(mediaInformationExtendedEventArgs.Data)
                       };
        }
    }
}
