/*
 * Returns a new CommandSet2000 on every Create call, so callers never share a command-set
 * instance.
 */
namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Factories 
{
    public class CommandSet2000Factory : ICommandSet2000Factory
    {
        public ICommandSet2000 Create()
        {
            return new CommandSet2000();
        }
    }
}
