namespace Quarevia.SDK.CardReader.Mifare.MediaAuthentication
{
    /// <summary>
    /// Authentication peculiar to a media Mifare Desfire
    /// </summary>
    public class MediaAuthenticationMifareDesfire
    {
        /// <summary>
        /// True if the media must be authenticated
        /// </summary>
        public bool Authentication;

        /// <summary>
        /// Application id used for the authentication on Media Mifare Desfire
        /// </summary>
        public int ApplicationId;

        /// <summary>
        /// Key number used for the authentication on Media Mifare Desfire
        /// </summary>
        public int KeyNumber;

        /// <summary>
        /// Key used for the authentication on Media Mifare Desfire
        /// </summary>
        public byte[] Key;
    }
}
