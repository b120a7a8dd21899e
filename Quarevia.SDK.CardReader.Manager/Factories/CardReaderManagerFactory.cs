/*
 * Creates card reader managers on demand: the factory keeps the IAccessFactory it was given and
 * hands that same instance to every new CardReaderManager.
 */
using Quarevia.SDK.CardReader.Contracts.Access.Factories;

namespace Quarevia.SDK.CardReader.Manager.Factories
{
    public class CardReaderManagerFactory : ICardReaderManagerFactory
    {
        private readonly IAccessFactory _accessFactory;

        public CardReaderManagerFactory(IAccessFactory accessFactory)
        {
            _accessFactory = accessFactory;
        }

        public ICardReaderManager Create()
        {
            return new CardReaderManager(_accessFactory);
        }
    }
}
