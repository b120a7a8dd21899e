/*
 * Converts media data lists in both directions, one item at a time through MediaDataWrapper.
 */
using System;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaDataListWrapper
    {
        public static Contracts.MediaData.IMediaDataList Convert(ManagerMediaDataList managerMediasData,string mediaTypeName)
        {
            var mediasData = new MediaDataList();
            for (var i = 0; i < managerMediasData.Count; i++)
            {
                // The byte length passed on comes from the first MediaTypeData whose Name equals
                // mediaTypeName, or is 0 when none matches.
                var length = 0;
                for(var j = 0; j < managerMediasData[i].MediaTypeDatas.Count; j++)
                    if (managerMediasData[i].MediaTypeDatas[j].Name == mediaTypeName)
                    {
                        length = managerMediasData[i].MediaTypeDatas[j].Length;
                        break;
                    }

                mediasData.Add(MediaDataWrapper.Convert(managerMediasData[i],length));
            }
            return mediasData;
        }

        public static ManagerMediaDataList Convert(Contracts.MediaData.IMediaDataList mediasData,ManagerMediaDataList requestedMediasData)
        {
            var managerMediasData = new ManagerMediaDataList();
            // Items keep their mediasData order. Each takes the Format of the first requested item
            // with the same Name, and items that no request names are dropped.
            for (var i = 0; i < mediasData.Count; i++)
                for (var j = 0; j < requestedMediasData.Count; j++)
                    if (requestedMediasData[j].Name == mediasData[i].Name)
                    {
                        managerMediasData.Add(MediaDataWrapper.Convert(mediasData[i], requestedMediasData[j].Format));
                        break;
                    }

            return managerMediasData;
        }
    }
}
