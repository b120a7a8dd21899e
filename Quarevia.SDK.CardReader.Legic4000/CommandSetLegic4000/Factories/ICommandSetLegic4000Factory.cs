/*
 * Lets the device manager factory get command sets without depending on the concrete class.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Factories
{
    public interface ICommandSetLegic4000Factory
    {
        ICommandSetLegic4000 Create( );
    }
}
