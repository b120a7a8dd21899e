/*
 * Fixed SDK metadata for the Mifare reader: the model name constant, no picture, and one supported
 * access type.
 */
namespace Quarevia.SDK.CardReader.Mifare.ReaderData
{
    using Commons.Utils;
    using Contracts.ReaderData;
    using Contracts.Utils;

    public class ReaderSdkInformation : IReaderSdkInformation
    {
        public const string ModelName = "Mifare";

        public string Model
        {
            get { return ModelName; }
        }

        public byte[] Picture
        {
            get {
            // No image is supplied, so callers get null here.
            return null; 
            }
        }

        public IStringList AccessTypeSupported
        {
            get
            {
                // A new list is built on every read, so a caller that edits it does not change
                // later results.
                StringList supported = new StringList();
                supported.Add("Nfc");
                return supported;
            }
        }
    }
}
