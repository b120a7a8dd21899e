/*
 * Turns a device exception event into the Manager's, passing the same exception object through.
 */
namespace Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper
{
    internal static class ExceptionEventArgsWrapper
    {
        public static ManagerExceptionEventArgs Convert(Contracts.EventArgs.ExceptionEventArgs args)
        {
            return new ManagerExceptionEventArgs { Exception = args.Exception };
        }
    }
}
