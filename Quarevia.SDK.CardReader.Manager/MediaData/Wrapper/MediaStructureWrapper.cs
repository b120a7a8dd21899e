/*
 * Converts media structures between the manager and contracts models in both directions.
 * MediaActionStructureWrapper maps the action enum. MediaStructureWrapper converts one structure
 * by combining that mapping with the type-structure list and status wrappers.
 * MediaStructureListWrapper applies MediaStructureWrapper to each element of a list.
 */
using Quarevia.SDK.CardReader.Contracts.MediaData;
using System;

namespace Quarevia.SDK.CardReader.Manager.MediaData.Wrapper
{
    internal static class MediaActionStructureWrapper
    {
        public static MediaStructureAction Convert(
            ManagerMediaStructureAction mediaStructureAction)
        {
            // Only Add, Delete and Execute map. Any other value throws ArgumentException with its
            // number in the message.
            switch (mediaStructureAction)
            {
                case ManagerMediaStructureAction.Add:
                    return MediaStructureAction.Add;
                case ManagerMediaStructureAction.Delete:
                    return MediaStructureAction.Delete;
                case ManagerMediaStructureAction.Execute:
                    return MediaStructureAction.Execute;
                default:
                    throw new ArgumentException("MediaAction N°" + (int)mediaStructureAction + " is not valid");
            }
        }

        public static ManagerMediaStructureAction Convert(
            MediaStructureAction mediaStructureAction)
        {
            switch (mediaStructureAction)
            {
                case MediaStructureAction.Add:
                    return ManagerMediaStructureAction.Add;
                case MediaStructureAction.Delete:
                    return ManagerMediaStructureAction.Delete;
                case MediaStructureAction.Execute:
                    return ManagerMediaStructureAction.Execute;
                default:
                    throw new ArgumentException("MediaAction N°" + (int)mediaStructureAction + " is not valid");
            }
        }
    }

    internal class MediaStructureListWrapper
    {
        public static Contracts.MediaData.IMediaStructureList Convert(
            ManagerMediaStructureList managerMediasStructure)
        {
            // The list starts from an empty array and receives converted items in source order, so
            // the result keeps the source count and ordering.
            var mediasStructure = new MediaStructureList(new IMediaStructure[0]);
            for (var i = 0; i < managerMediasStructure.Count; i++)
            {
                mediasStructure.Add(MediaStructureWrapper.Convert(managerMediasStructure[i]));
            }
            return mediasStructure;
        }

        public static ManagerMediaStructureList Convert(
            Contracts.MediaData.IMediaStructureList mediasStructure)
        {
            // Copies element by element in the manager direction, keeping order.
            var managerMediasStructure = new ManagerMediaStructureList(new ManagerMediaStructure[0]);
            for (var i = 0; i < mediasStructure.Count; i++)
            {
                managerMediasStructure.Add(MediaStructureWrapper.Convert(mediasStructure[i]));
            }
            return managerMediasStructure;
        }
    }

    internal class MediaStructureWrapper
    {
        public static Contracts.MediaData.IMediaStructure Convert(ManagerMediaStructure mediaStructure)
        {
            // The name is copied as is, while action, type structures and status each go through
            // their own wrapper. The action mapping throws ArgumentException for a value it does
            // not map.
            return new MediaStructure(mediaStructure.Name,
                MediaActionStructureWrapper.Convert(mediaStructure.Action),
                MediaTypeStructureListWrapper.Convert(mediaStructure.MediaTypeStructures),
                MediaActionStatusWrapper.Convert(mediaStructure.Status));
        }

        public static ManagerMediaStructure Convert(Contracts.MediaData.IMediaStructure mediaStructure)
        {
            // Mirrors the conversion above, with the same ArgumentException for an unmapped
            // action.
            return new ManagerMediaStructure(mediaStructure.Name,
                MediaActionStructureWrapper.Convert(mediaStructure.Action),
                MediaTypeStructureListWrapper.Convert(mediaStructure.MediaTypeStructures),
                MediaActionStatusWrapper.Convert(mediaStructure.Status));
        }
    }
}
