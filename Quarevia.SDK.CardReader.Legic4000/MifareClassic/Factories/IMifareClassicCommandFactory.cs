/*
 * Lets callers get MIFARE Classic command objects without naming a concrete type.
 */
namespace Quarevia.SDK.CardReader.Legic4000.MifareClassic.Factories
{
    public interface IMifareClassicCommandFactory
    {
        IMifareClassicCommand Create( );
    }
}
