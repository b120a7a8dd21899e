using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000;

namespace Quarevia.SDK.CardReader.Legic4000.MifareClassic
{
    /// <summary>
    /// Reads and writes MIFARE Classic data through the command set held in CommunicateCommand;
    /// that property has a setter, so the command set can be swapped after creation.
    /// </summary>
    public interface IMifareClassicCommand
    {
        /// <summary>
        /// CommunicateCommand
        /// </summary>
        ICommandSetLegic4000 CommunicateCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Read data 
        /// </summary>
        IMediaData ReadData( IMediaData mediaData );

        /// <summary>
        /// Write data 
        /// </summary>
        IMediaData WriteData( IMediaData mediaData );

        /// <summary>
        /// Authentification method needed before
        /// </summary>
        /// <param name="parameters">IParameterList with the 3 parameters, block, key type and key data</param>
        /// <returns>false if bab status</returns>
        bool Authentification( IParameterList parameters );
    }
}
