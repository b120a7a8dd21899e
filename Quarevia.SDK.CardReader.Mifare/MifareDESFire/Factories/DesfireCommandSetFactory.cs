namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire.Factories
{
    using System;
    using Quarevia.SDK.CardReader.Mifare.MifareDESFire.Cipher.Factories;

    /// <summary>
    /// Builder for Desfire command sets (used for commands from memory manager for instance)
    /// </summary>
    public class DesfireCommandSetFactory : IDesfireCommandSetFactory
    {
        #region members

        private readonly IDesfireCipherFactory _cipherFactory;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DesfireCommandSetFactory"/> class.
        /// Constructor.
        /// </summary>
        /// <param name="cipherFactory">Cipher of the card.</param>
        public DesfireCommandSetFactory(IDesfireCipherFactory cipherFactory)
        {
            // Rejecting null here means Create never has to check the cipher factory, and a setup
            // error shows up when the factory is built.
            if (cipherFactory == null)
            {
                throw new ArgumentNullException("cipherFactory");
            }

            this._cipherFactory = cipherFactory;
        }

        /// <summary>
        /// Return a new Desfire command.
        /// </summary>
        /// <returns>Desfire command</returns>
        public IDesfireCommandSet Create()
        {
            // Each call returns a new command set, but all of them share the same cipher factory
            // instance.
            return new DesfireCommandSet(this._cipherFactory);
        }
    }
}
