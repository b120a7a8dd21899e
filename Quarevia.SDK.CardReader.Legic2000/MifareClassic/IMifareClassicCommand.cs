/*
 * Declares Mifare Classic data access built on the ICommandSet2000 held in the settable
 * CommunicateCommand property. ReadData and WriteData each take and return an IMediaData.
 * Authentification takes a TxpData and an IParameterList and reports success as a bool.
 */
using  Quarevia.SDK.CardReader.Contracts.MediaData;
using  Quarevia.SDK.CardReader.Contracts.Utils;
using  Quarevia.SDK.CardReader.Legic2000.CommandSet2000;
using  Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;

namespace Quarevia.SDK.CardReader.Legic2000.MifareClassic
{
    /// <summary>
    /// Mifare classic card data read/write interface
    /// </summary>
    public interface IMifareClassicCommand
    {

        ICommandSet2000 CommunicateCommand { get; set; }
        IMediaData ReadData(IMediaData mediaData);

        IMediaData WriteData(IMediaData mediaData);

        bool Authentification(TxpData txp, IParameterList parameters);
    }
}
