namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal class MediaTypeDataListWrapper
    {
        public static Contracts.MediaData.IMediaTypeDataList Convert(
            ManagerMediaTypeDataList mediaTypeDatas)
        {
            var mediatypeDatas = new MediaTypeDataList();
            for(var i = 0; i < mediaTypeDatas.Count;i++)
                mediatypeDatas.Add(MediaTypeDataWrapper.Convert(mediaTypeDatas[i]));
            return mediatypeDatas;
        }

        public static ManagerMediaTypeDataList Convert(
            Contracts.MediaData.IMediaTypeDataList mediaTypeDatas)
        {
            var managermediatypeDatas = new ManagerMediaTypeDataList();
            for (var i = 0; i < mediaTypeDatas.Count; i++)
                managermediatypeDatas.Add(MediaTypeDataWrapper.Convert(mediaTypeDatas[i]));
            return managermediatypeDatas;
        }
    }
}
