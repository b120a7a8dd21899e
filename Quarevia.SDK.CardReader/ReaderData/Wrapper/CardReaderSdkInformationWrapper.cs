/*
 * Copies the model name and picture between the SDK and SDK Manager descriptions of a card reader,
 * mapping null to null in both directions.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;

namespace Quarevia.SDK.CardReader.ReaderData.Wrapper
{
    public class CardReaderSdkInformationWrapper
    {
        /// <summary>
        /// Converts ManagerReaderSdkInformation (SDK Manager) to ICardReaderSdkInformation (SDK) 
        /// </summary>
        public static ICardReaderSdkInformation Convert(ManagerReaderSdkInformation cardReaderSdkInformation)
        {
            // A null source yields null rather than an object with empty fields, so callers must
            // check the result.
            if (cardReaderSdkInformation == null)
            {
                return null;
            }
            // The wrapper copies no bytes; it stores whatever array reference the Manager object's
            // Picture getter returns.
            return new CardReaderSdkInformation(){Model = cardReaderSdkInformation.Model, Picture = cardReaderSdkInformation.Picture};
        }

        /// <summary>
        /// Converts ICardReaderSdkInformation (SDK) to ManagerReaderSdkInformation (SDK Manager) 
        /// </summary>
        public static ManagerReaderSdkInformation Convert(ICardReaderSdkInformation cardReaderSdkInformation)
        {
            if(cardReaderSdkInformation == null)
            {
                return null;
            }
            // As in the other direction, the picture reference is passed on as returned, without
            // copying its contents.
            return new ManagerReaderSdkInformation() { Model = cardReaderSdkInformation.Model, Picture = cardReaderSdkInformation.Picture };
        }
    }
}
