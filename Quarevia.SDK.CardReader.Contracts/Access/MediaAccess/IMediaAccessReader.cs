using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.Contracts.Access;

namespace Quarevia.SDK.CardReader.Contracts.Access.MediaAccess
{
    /// <summary>
    ///     Represent a device which gives media access.
    /// </summary>
    public interface IMediaAccessReader : IAccess
    {
        #region Methods

        /// <summary>
        ///     Initialize to gives the associated device.
        /// </summary>
        /// <param name="mediaAdded">Action for added access</param>
        /// <param name="mediaRemoved">Action for removed access</param>
        void Initialize(MediaAddedEventHandler mediaAdded, MediaRemovedEventHandler mediaRemoved);

        #endregion

        #region events

        /// <summary>
        ///     Event trigger when there is a new card present in the device
        /// </summary>
        event MediaAddedEventHandler MediaAdded;
        /// <summary>
        ///     Event trigger when the card in the device is removed
        /// </summary>
        event MediaRemovedEventHandler MediaRemoved;

        #endregion
    }
}
