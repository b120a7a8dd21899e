namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories
{
    /// <summary>
    /// Builder for Desfire command sets
    /// </summary>
    public interface IDesfireCommandSetFactory
    {
        /// <summary>
        /// Return a new Desfire command set.
        /// </summary>
        IDesfireCommandSet Create();
    }
}
