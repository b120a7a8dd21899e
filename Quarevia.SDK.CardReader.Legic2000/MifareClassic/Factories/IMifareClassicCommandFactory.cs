namespace Quarevia.SDK.CardReader.Legic2000.MifareClassic.Factories
{
    
    /// <summary>
    /// Factory interface for create an IMifareClassicCommand 
    /// </summary>
    public interface IMifareClassicCommandFactory
    {
        /// <summary>
        /// Create an IMifareClassicCommand 
        /// </summary>
        IMifareClassicCommand Create();

    }
}
