namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    using Quarevia.SDK.CardReader.Contracts.MediaData;
    using Quarevia.SDK.CardReader.Contracts.MediaInformation;
    using Quarevia.SDK.CardReader.Contracts.Utils;

    /// <summary>
    /// Media level commands of a Desfire card (data, structures, authentication, information)
    /// </summary>
    public interface IDesfireCommand
    {
        /// <summary>
        /// Function to communicate with the card
        /// </summary>
        CommunicateWithMedia CommunicateCommand { get; set; }

        IMediaData ReadData(IMediaData mediaData);

        IMediaData WriteData(IMediaData mediaData);

        IMediaStructure UpdateStructure(IMediaStructure mediaStructure);

        IParameterList GetMediaInformationExtended(IMediaInformationRequest request);

        /// <summary>
        /// The uid is passed by ref, so the call can replace the caller's string. Callers must pass
        /// an assigned variable.
        /// </summary>
        bool AuthenticationAnUid(IParameterList parameters, ref string uid, IStringList applicationList);
    }
}
