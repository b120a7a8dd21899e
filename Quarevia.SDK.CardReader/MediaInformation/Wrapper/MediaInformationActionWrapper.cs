/*
 * Translates media information actions between the SDK enum and the SDK Manager enum in both
 * directions. The compiler picks one of the two Convert overloads from the argument's enum type.
 * Each overload maps the same three members name for name, so a value survives a round trip
 * unchanged. Any other value, such as an integer cast to the enum, is rejected with an
 * ArgumentException.
 */
using System;
using Quarevia.SDK.CardReader.Manager.MediaInformation;

namespace Quarevia.SDK.CardReader.MediaInformation.Wrapper
{
    /// <summary>
    /// Wrapper class for MediaInformationAction
    /// </summary>
    static class MediaInformationActionWrapper
    {
        /// <summary>
        /// Converts ManagerMediaInformationAction (SDK Manager) to MediaInformationAction (SDK) 
        /// </summary>
        public static MediaInformationAction Convert(ManagerMediaInformationAction managerMediaInformationAction)
        {
            // Explicit cases, not a cast, keep each action paired with its same-named counterpart
            // whatever numbers the two enums assign.
            switch (managerMediaInformationAction)
            {
                case(ManagerMediaInformationAction.StructureList):
                    return MediaInformationAction.StructureList;

                case(ManagerMediaInformationAction.StructureSettings):
                    return MediaInformationAction.StructureSettings;

                case(ManagerMediaInformationAction.FileSettings):
                    return MediaInformationAction.FileSettings;

                default:
                    // Example: (ManagerMediaInformationAction)9 reaches here and throws with the
                    // message "MediaInformationAction N°9 is not valid".
                    throw new ArgumentException("MediaInformationAction N°" + (int)managerMediaInformationAction + " is not valid");
            }
        }

        /// <summary>
        /// Converts MediaInformationAction (SDK) to ManagerMediaInformationAction (SDK Manager) 
        /// </summary>
        public static ManagerMediaInformationAction Convert(MediaInformationAction mediaInformationAction)
        {
            switch (mediaInformationAction)
            {
                case(MediaInformationAction.StructureList):
                    return ManagerMediaInformationAction.StructureList;

                case(MediaInformationAction.StructureSettings):
                    return ManagerMediaInformationAction.StructureSettings;

                case(MediaInformationAction.FileSettings):
                    return ManagerMediaInformationAction.FileSettings;

                default:
                    // An action added to either enum needs a case in both overloads, or converting
                    // it throws here.
                    throw new ArgumentException("MediaInformationAction N°" + (int)mediaInformationAction + " is not valid");
            }
        }
    }
}
