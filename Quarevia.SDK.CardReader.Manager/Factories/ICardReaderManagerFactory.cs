/*
 * Builds ICardReaderManager instances, so callers obtain a manager through an interface.
 */
namespace Quarevia.SDK.CardReader.Manager.Factories
{
    public interface ICardReaderManagerFactory
    {
        ICardReaderManager Create();
    }
}
