using System;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.Commons.Utils;

namespace Quarevia.SDK.CardReader.Legic4000.ReaderData
{
    /// <summary>
    /// Information for the Reader Sdk
    /// </summary>
    public class ReaderSdkInformation : IReaderSdkInformation
    {
        /// <summary>
        /// The model of the reader 
        /// </summary>
        public const String ModelName = "Legic 4000";
        /// <summary>
        /// The model of the reader (example : OMNIKEY 3121)
        /// </summary>
        public string Model
        {
            get { return ModelName; }
        }
        public byte[] Picture
        {
            // The image is fetched by this resource name on every read, so moving or renaming
            // reader.png requires changing this string.
            get { return ResourcesManager.GetResources("ReaderData.Images.reader.png"); }
        }

        /// <summary>
        /// All Access type supported by the SDK
        /// for example : "Serial", "USB", "Ethernet" etc
        /// </summary>
        public IStringList AccessTypeSupported
        {
            get
            {
                // A new list is built on each read, so changes made by a caller never reach later
                // results.
                StringList retour = new StringList();
                retour.Add("Serial");

                return retour;

            }
        }
    }
}
