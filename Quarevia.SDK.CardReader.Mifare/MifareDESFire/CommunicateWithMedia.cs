namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    /// <summary>
    /// Send a native Desfire command to the media and get its response (status first)
    /// </summary>
    /// <param name="dataToSend">Command to send</param>
    /// <param name="dataReceived">Response of the media</param>
    /// <returns>true if the communication succeeds, false otherwise</returns>
    public delegate bool CommunicateWithMedia(byte[] dataToSend, out byte[] dataReceived);
}
