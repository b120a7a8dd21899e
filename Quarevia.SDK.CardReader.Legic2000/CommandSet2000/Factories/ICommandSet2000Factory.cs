/*
 * Abstracts how the Legic 2000 command set is created, so consumers can be given another
 * implementation.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Factories
{

    public interface ICommandSet2000Factory
    {
        
        ICommandSet2000 Create();
    }
}
