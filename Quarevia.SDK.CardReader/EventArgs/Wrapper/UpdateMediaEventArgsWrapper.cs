/*
 * Converts update-media event arguments between the SDK and Manager types in both directions. Each
 * of the three members (media information, media data list and media structure list) passes
 * through its own wrapper, so unlike the read/write variant nothing is dropped or defaulted.
 */
namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Quarevia.SDK.CardReader.MediaData.Wrapper;

    /// <summary>
    /// UpdateMedia event argument wrapper.
    /// </summary>
    internal static class UpdateMediaEventArgsWrapper
    {
        /// <summary>
        /// Convert and check ManagerUpdateMediaEventArgs in UpdateMediaEventArgs.
        /// </summary>
        /// <param name="updateMediaEventArgs">Input ManagerUpdateMediaEventArgs.</param>
        /// <returns>UpdateMediaEventArgs.</returns>
        public static UpdateMediaEventArgs Convert(ManagerUpdateMediaEventArgs updateMediaEventArgs)
        {
            // Each member is converted independently. If any member wrapper throws, no partly
            // built result escapes, since the object is returned only after all three initializers
            // have run.
            return new UpdateMediaEventArgs()
                       {
                           MediaInformation = MediaInformationWrapper.Convert(updateMediaEventArgs.MediaInformation),
                           MediaDatas = MediaDataListWrapper.Convert(updateMediaEventArgs.MediaDatas),
                           MediaStructures = MediaStructureListWrapper.Convert(updateMediaEventArgs.MediaStructures)
                       };
        }

        /// <summary>
        /// Convert and check UpdateMediaEventArgs in ManagerUpdateMediaEventArgs.
        /// </summary>
        /// <param name="updateMediaEventArgs">Input UpdateMediaEventArgs.</param>
        /// <returns>ManagerUpdateMediaEventArgs.</returns>
        public static ManagerUpdateMediaEventArgs Convert(UpdateMediaEventArgs updateMediaEventArgs)
        {
            // Reverses the overload above member for member. A null argument throws
            // NullReferenceException before any wrapper is called.
            return new ManagerUpdateMediaEventArgs()
                       {
                           MediaInformation = MediaInformationWrapper.Convert(updateMediaEventArgs.MediaInformation),
                           MediaDatas = MediaDataListWrapper.Convert(updateMediaEventArgs.MediaDatas),
                           MediaStructures = MediaStructureListWrapper.Convert(updateMediaEventArgs.MediaStructures)
                       }; 
        }
    }
}
