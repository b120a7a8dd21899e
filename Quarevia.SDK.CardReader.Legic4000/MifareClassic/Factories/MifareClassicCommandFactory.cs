
namespace Quarevia.SDK.CardReader.Legic4000.MifareClassic.Factories
{
    /// <summary>
    /// Create Mifare Classic Command Object
    /// </summary>
    public class MifareClassicCommandFactory: IMifareClassicCommandFactory
    {
        /// <summary>
        /// Create Mifare Classic Command Object
        /// </summary>
        /// <returns>Return Media Command Object</returns>
        public IMifareClassicCommand Create()
        {
            // Each call returns a new command with CommunicateCommand unset, so assign it before
            // any read, write or authentication.
            return new MifareClassicCommand();
        }
    }
}
