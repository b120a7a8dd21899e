/*
 * Converts media type structures between the manager and contracts models in both directions.
 * MediaTypeStructureListWrapper walks a list and hands each element to MediaTypeStructureWrapper.
 * That wrapper copies name and structure data and converts the parameters through
 * ParameterListWrapper.
 */
using Quarevia.SDK.CardReader.Manager.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal class MediaTypeStructureListWrapper
    {
        public static Contracts.MediaData.IMediaTypeStructureList Convert(
            ManagerMediaTypeStructureList managerMediasTypeStructure)
        {
            // Starts from an empty array so the result holds exactly the converted elements, in
            // source order.
            var mediasTypeStructure = new MediaTypeStructureList(new Contracts.MediaData.IMediaTypeStructure[0]);
            for (var i = 0; i < managerMediasTypeStructure.Count; i++)
            {
                mediasTypeStructure.Add(MediaTypeStructureWrapper.Convert(managerMediasTypeStructure[i]));
            }
            return mediasTypeStructure;
        }

        public static ManagerMediaTypeStructureList Convert(
            Contracts.MediaData.IMediaTypeStructureList mediasTypeStructure)
        {
            var managerMediasTypeStructure = new ManagerMediaTypeStructureList(new ManagerMediaTypeStructure[0]);
            for (var i = 0; i < mediasTypeStructure.Count; i++)
            {
                managerMediasTypeStructure.Add(MediaTypeStructureWrapper.Convert(mediasTypeStructure[i]));
            }
            return managerMediasTypeStructure;
        }
    }

    internal class MediaTypeStructureWrapper
    {
        public static Contracts.MediaData.IMediaTypeStructure Convert(ManagerMediaTypeStructure mediaTypeStructure)
        {
            // Only the parameter list is converted; name and structure data go to the constructor
            // unchanged.
            return new MediaTypeStructure(mediaTypeStructure.Name,mediaTypeStructure.StructureData,
                ParameterListWrapper.Convert(mediaTypeStructure.Parameters));
        }

        public static ManagerMediaTypeStructure Convert(Contracts.MediaData.IMediaTypeStructure mediaTypeStructure)
        {
            return new ManagerMediaTypeStructure(mediaTypeStructure.Name,mediaTypeStructure.StructureData,
                ParameterListWrapper.Convert(mediaTypeStructure.Parameters));
        }
    }
}
