/*
 * Subcommands passed as the first argument of ApplState; values are numbered explicitly from 0 to
 * 8 with no gaps.
 */
namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter
{
    /// <summary>
    /// Subcommand for ApplState command
    /// </summary>
    public enum SubCmd
    {
        GetState = 0,
        Reset = 1,
        Idle = 2,
        Stop = 3,
        Watch = 4,
        SamHandle = 5,
        SamAccept = 6,
        SamDecline = 7,
        SamAcceptOtp = 8
    }
}
