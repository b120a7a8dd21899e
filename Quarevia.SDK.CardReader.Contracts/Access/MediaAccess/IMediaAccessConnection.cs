namespace Quarevia.SDK.CardReader.Contracts.Access.MediaAccess
{
    /// <summary>
    /// Connection to a media as defined by IMediaAccess.
    /// </summary>
    public interface IMediaAccessConnection
    {
        #region Methods

        /// <summary>
        /// Transmit on the the access.
        /// </summary>
        /// <param name="dataToSend">Command to transmit to the media.</param>
        /// <param name="dataReceived">Response from the media.</param>
        /// <returns>operation succeeds</returns>
        bool Transmit(byte[] dataToSend, out byte[] dataReceived);
        /// <summary>
        /// Get the standard Uid of the media.
        /// </summary>
        /// <param name="uid">Uid</param>
        /// <returns>operation succeeds</returns>
        bool GetStandardUid(out string uid);
        /// <summary>
        /// Disconnect from the the media.
        /// </summary>
        void Disconnect();

        #endregion
    }
}
