/*
 * Returns a new CommandSetLegic4000 on every Create call, so no two callers share a command-set
 * instance.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Factories
{
    public class CommandSetLegic4000Factory : ICommandSetLegic4000Factory
    {
        public ICommandSetLegic4000 Create( )
        {
            return new CommandSetLegic4000( );
        }
    }
}
