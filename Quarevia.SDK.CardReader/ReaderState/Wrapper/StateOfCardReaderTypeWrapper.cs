/*
 * Translates the kind of reader state, Activate, Deactivate or Error, between the SDK and SDK
 * Manager enums. The two Convert overloads mirror each other case for case, so converting one way
 * and back returns the starting value. Any other value throws ArgumentException.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.ReaderState.Wrapper
{
    /// <summary>
    /// Wrapper class for StateOfCardReaderType
    /// </summary>
    static class StateOfCardReaderTypeWrapper
    {
        /// <summary>
        /// Converts ManagerStateOfCardReaderType SDK Manager) to StateOfCardReaderType (SDK) 
        /// </summary>
        public static StateOfCardReaderType Convert(ManagerStateOfCardReaderType stateOfCardReaderType)
        {
            // Matching by name rather than casting keeps the mapping correct even if the two enums
            // number their members differently.
            switch (stateOfCardReaderType)
            {
                case ManagerStateOfCardReaderType.Activate:
                    return StateOfCardReaderType.Activate;

                case ManagerStateOfCardReaderType.Deactivate:
                    return StateOfCardReaderType.Deactivate;

                case ManagerStateOfCardReaderType.Error:
                    return StateOfCardReaderType.Error;

                default:
                    // Example: (ManagerStateOfCardReaderType)5 throws with "StateOfCardReaderType
                    // N°5 is not valid"; the int cast prints the raw number.
                    throw new ArgumentException("StateOfCardReaderType N°" + (int)stateOfCardReaderType +
                                                " is not valid");
            }
        }

        /// <summary>
        /// Converts StateOfCardReaderType (SDK) to ManagerStateOfCardReaderType (SDK Manager) 
        /// </summary>
        public static ManagerStateOfCardReaderType Convert(StateOfCardReaderType stateOfCardReaderType)
        {
            switch (stateOfCardReaderType)
            {
                case(StateOfCardReaderType.Activate):
                    return ManagerStateOfCardReaderType.Activate;

                case(StateOfCardReaderType.Deactivate):
                    return ManagerStateOfCardReaderType.Deactivate;

                case(StateOfCardReaderType.Error):
                    return ManagerStateOfCardReaderType.Error;

                // A member added to StateOfCardReaderType needs a case in both overloads, or
                // converting it ends up here.
                default:
                    throw new ArgumentException("StateOfCardReaderType N°" + (int)stateOfCardReaderType +
                                                " is not valid");
            }
        }
    }
}
