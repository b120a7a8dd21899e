/*
 * Copies a device's model name and picture into a public ManagerReaderSdkInformation; the Picture
 * array is shared, not copied.
 */
using Quarevia.SDK.CardReader.Contracts.ReaderData;

namespace Quarevia.SDK.CardReader.Manager.ReaderData.Wrapper
{
    internal class ReaderSdkInformationWrapper
    {
        public static ManagerReaderSdkInformation Convert(IReaderSdkInformation cardReaderSdkInformation)
        {
            // A missing SDK information object maps to null rather than to an empty instance.
            if (cardReaderSdkInformation == null)
            {
                return null;
            }

            return new ManagerReaderSdkInformation { Model = cardReaderSdkInformation.Model, Picture = cardReaderSdkInformation.Picture };
        }
    }
}
