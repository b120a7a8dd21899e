namespace Quarevia.SDK.CardReader.EventArgs.Wrapper
{
    using Manager.EventArgs;

    /// <summary>
    /// Exception event argument wrapper.
    /// </summary>
    public static class ExceptionEventArgsWrapper
    {
        /// <summary>
        /// Convert and check ManagerExceptionEventArgs in ExceptionEventArgs.
        /// </summary>
        /// <param name="exceptionEventArgs">Input ManagerExceptionEventArgs.</param>
        /// <returns>ExceptionEventArgs.</returns>
        public static ExceptionEventArgs Convert(ManagerExceptionEventArgs exceptionEventArgs)
        {
            // Copies the exception reference as it is, so both args share one Exception instance.
            // The args object must not be null, but its Exception may be.
            return new ExceptionEventArgs()
                       {
                           Exception = exceptionEventArgs.Exception
                       };
        }

        /// <summary>
        /// Convert and check ExceptionEventArgs in ManagerExceptionEventArgs.
        /// </summary>
        /// <param name="exceptionEventArgs">Input ExceptionEventArgs.</param>
        /// <returns>ManagerExceptionEventArgs.</returns>
        public static ManagerExceptionEventArgs Convert(ExceptionEventArgs exceptionEventArgs)
        {
            // Same reference copy in the other direction, so a round trip keeps the same Exception
            // object.
            return new ManagerExceptionEventArgs()
                       {
                           Exception = exceptionEventArgs.Exception
                       };
        }
    }
}
