namespace Quarevia.SDK.CardReader.Contracts.Access.MediaAccess
{
    /// <summary>
    ///     Represent a media in the security shield.
    /// </summary>
    public interface IMediaAccess
    {
        #region Properties

        /// <summary>
        /// The type of technology of the associated media
        /// </summary>
        string MediaTechnology { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Connection to the media.
        /// </summary>
        /// <returns>Connection the the media</returns>
        IMediaAccessConnection Connect();
        /// <summary>
        /// Check if the 2 media accesses are the same
        /// </summary>
        /// <param name="mediaAccess">Other media access</param>
        /// <returns>true if they are the same media access</returns>
        bool Compare(IMediaAccess mediaAccess);

        #endregion
    }
}
