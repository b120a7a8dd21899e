/*
 * Declares the native Desfire command set. CommunicateWithMedia is the delegate type that sends a
 * command and returns the media's response, and CommunicateCommand holds the one in use. Every
 * command returns true on success. Results come back through out parameters, except
 * GetKeySettings, which fills the settings object it is given.
 */
namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    using Quarevia.SDK.CardReader.Commons.MediaData;
    using Quarevia.SDK.CardReader.Contracts.MediaData;
    using Quarevia.SDK.CardReader.Contracts.Utils;

    /// <summary>
    /// Native command set of a Desfire card
    /// </summary>
    public interface IDesfireCommandSet
    {
        /// <summary>
        /// Function to communicate with the card
        /// </summary>
        CommunicateWithMedia CommunicateCommand { get; set; }

        bool SelectApplication(int applicationId);

        bool ReadStandardData(int fileId, int address, int length, DesfireCommMode commMode, out byte[] data);

        bool GetFileSettings(int fileId, out DesfireFileSettings fileSettings);

        bool GetKeySettings(DesfireApplicationSettings applicationSettings);

        bool WriteStandardData(int fileId, int address, DesfireCommMode commMode, byte[] data);

        bool CreateApplication(int applicationId, byte keySettings1, byte keySettings2);

        bool CreateStdDataFile(byte fileId, byte communicationSettings, ushort accessRights, int fileSize);

        /// <summary>
        /// Besides the resolved media data, it yields a DesfireCommMode, the same type that
        /// ReadStandardData and WriteStandardData take.
        /// </summary>
        bool SelectFile(IMediaData mediaData, MediaDataMifareDesfire mediaDataDesfire, out IMediaData resultMediaData, out DesfireCommMode commMode);

        bool GetCardUid(out byte[] uid);

        bool SetConfiguration(bool formatCard, bool randomId);

        bool ChangeKey(int keyNumber, int keyVersion, byte[] newKeyValue, byte[] oldKeyValue);

        bool Authenticate(int keyNumber, byte[] keyValue, bool cypherUnknown);

        bool ChangeKeySettings(int keySettings);

        bool DeleteApplication(int applicationId);

        bool DeleteFile(int fileId);

        bool FormatPicc();

        bool GetApplicationIds(out IStringList applicationIds);

        /// <summary>
        /// Application and file ids come back as an IStringList, as strings rather than integers.
        /// </summary>
        bool GetFileIds(out IStringList fileIds);

        bool GetVersion(out byte[] uid);
    }
}
