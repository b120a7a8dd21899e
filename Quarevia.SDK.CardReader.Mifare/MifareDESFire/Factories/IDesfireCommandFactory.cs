namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories
{
    using Quarevia.SDK.CardReader.Contracts.ReaderData;

    /// <summary>
    /// Builder for Desfire commands
    /// </summary>
    public interface IDesfireCommandFactory
    {
        /// <summary>
        /// Return a new Desfire command.
        /// </summary>
        IDesfireCommand Create(ILoggingService loggingService);
    }
}
