/*
 * Maps the read/write media event arguments to and from the Manager layer, which uses its
 * update-media event type for this case. Media information and the media data list go through
 * their wrappers, while media structures exist only on the Manager side.
 */
namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;
    using Manager.MediaData;
    using Quarevia.SDK.CardReader.MediaData.Wrapper;

    /// <summary>
    /// ReadWriteMedia event argument wrapper.
    /// </summary>
    internal static class ReadWriteMediaDataEventArgsWrapper
    {
        /// <summary>
        /// Convert and check ManagerUpdateMediaEventArgs in ReadWriteMediaEventArgs.
        /// </summary>
        /// <param name="updateMediaDataEventArgs">Input ManagerUpdateMediaEventArgs.</param>
        /// <returns>ReadWriteMediaEventArgs.</returns>
        public static ReadWriteMediaDataEventArgs Convert(ManagerUpdateMediaEventArgs updateMediaDataEventArgs)
        {
            // Only information and data are carried over. Any MediaStructures on the incoming
            // Manager object are dropped, because the SDK type has no field for them.
            return new ReadWriteMediaDataEventArgs()
                       {
                           MediaInformation = MediaInformationWrapper.Convert(updateMediaDataEventArgs.MediaInformation),
                           MediaDatas = MediaDataListWrapper.Convert(updateMediaDataEventArgs.MediaDatas)
                       };
        }

        /// <summary>
        /// Convert and check ReadWriteMediaEventArgs in ManagerUpdateMediaEventArgs.
        /// </summary>
        /// <param name="readWriteMediaDataEventArgs">Input ReadWriteMediaDataEventArgs.</param>
        /// <returns>ManagerUpdateMediaEventArgs.</returns>
        public static ManagerUpdateMediaEventArgs Convert(ReadWriteMediaDataEventArgs readWriteMediaDataEventArgs)
        {
            // The Manager type also carries MediaStructures, so it is filled with an empty list
            // built from a zero-length array.
            return new ManagerUpdateMediaEventArgs()
                       {
                           MediaInformation = MediaInformationWrapper.Convert(readWriteMediaDataEventArgs.MediaInformation),
                           MediaDatas = MediaDataListWrapper.Convert(readWriteMediaDataEventArgs.MediaDatas),
                           MediaStructures = new ManagerMediaStructureList(new ManagerMediaStructure[0])
                       };
        }
    }
}
