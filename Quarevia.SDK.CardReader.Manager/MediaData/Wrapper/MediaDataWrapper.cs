/*
 * Converts a single media data item between the manager and contracts models. The value is encoded
 * to bytes in one direction and decoded from bytes in the other, both through FormatDataWrapper.
 * Name, action, type data and status go through their own wrappers.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Manager.FormatData;
using Quarevia.SDK.CardReader.Manager.FormatData.Wrapper;
using Quarevia.SDK.CardReader.Manager.Utils;
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaDataWrapper 
    {
        public static Contracts.MediaData.IMediaData Convert(ManagerMediaData mediaData, int lengthData)
        {
            byte[] value;

            try
            {
                value = FormatDataWrapper.Convert(mediaData.Value, mediaData.Format, lengthData);
            }
            catch (FormatException)
            {
                value = null;
            }
           
            return new MediaData(mediaData.Name, MediaActionWrapper.Convert(mediaData.Action),
                MediaTypeDataListWrapper.Convert(mediaData.MediaTypeDatas),
                MediaActionStatusWrapper.Convert(mediaData.Status), value);
        }

        public static ManagerMediaData Convert(Contracts.MediaData.IMediaData mediaData,
            ManagerFormatData valueFormat)
        {
            Object value;
            ManagerMediaActionStatus status;

            status = MediaActionStatusWrapper.Convert(mediaData.Status);
            try
            {
                // Only an item reported without error is decoded; any other status keeps a null
                // value.
                value = status == ManagerMediaActionStatus.NoError
                    ? FormatDataWrapper.Convert(mediaData.Value, valueFormat)
                    : null;
            }
            catch (FormatException)
            {
                value = null;
                status = ManagerMediaActionStatus.DataFormatInvalid;
            }
            
            return new ManagerMediaData(mediaData.Name, MediaActionWrapper.Convert(mediaData.Action),
                valueFormat, MediaTypeDataListWrapper.Convert(mediaData.MediaTypeDatas),
                status, value);
        }
    }
}
