namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories
{
    using System;
    using Quarevia.SDK.CardReader.Contracts.ReaderData;

    /// <summary>
    /// Builder for Desfire commands
    /// </summary>
    public class DesfireCommandFactory : IDesfireCommandFactory
    {
        #region members

        private readonly IDesfireCommandSet _commandSet;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandSet">Set of commands.</param>
        public DesfireCommandFactory(IDesfireCommandSet commandSet)
        {
            // Checked here so a missing command set fails when the factory is built, not later on
            // the first Create call.
            if (commandSet == null)
            {
                throw new ArgumentNullException("commandSet");
            }

            this._commandSet = commandSet;
        }

        /// <summary>
        /// Return a new Desfire command.
        /// </summary>
        public IDesfireCommand Create(ILoggingService loggingService)
        {
            // Every command built here shares this one command set. The logging service is passed
            // on as given, with no null check.
            return new DesfireCommand(this._commandSet, loggingService);
        }
    }
}
