/*
 * Makes the internal CARD_READER_NOT_INIT resource string public; it is looked up again on each
 * read.
 */
namespace Quarevia.SDK.CardReader.Manager.Resources
{
    public class ResourcesStringsAdapter
    {
        public static string CARD_READER_NOT_INIT
        {
            get { return ResourcesStrings.CARD_READER_NOT_INIT; }
        }
    }
}
