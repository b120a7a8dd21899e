/*
 * Translates the three reader state kinds, Activate, Deactivate and Error, between the contract
 * and manager enums by name, so the two enums need not share numeric values. A value with no
 * matching case, such as one cast from an arbitrary integer, is rejected with ArgumentException.
 */
using System;
using StateOfCardReaderType = Quarevia.SDK.CardReader.Contracts.ReaderState.StateOfCardReaderType;
using ManagerStateOfCardReaderType = Quarevia.SDK.CardReader.Manager.ReaderState.ManagerStateOfCardReaderType;

namespace Quarevia.SDK.CardReader.Manager.ReaderState.Wrapper
{
    internal static class StateOfCardReaderTypeWrapper
    {
        /// <summary>
        /// Convert to contract object
        /// </summary>
        public static StateOfCardReaderType Convert(ManagerStateOfCardReaderType stateOfCardReaderType)
        {
            // Adding a member to either enum needs a case here and in the reverse method;
            // otherwise converting that member throws.
            switch (stateOfCardReaderType)
            {
                case ManagerStateOfCardReaderType.Activate:
                    return StateOfCardReaderType.Activate;
                case ManagerStateOfCardReaderType.Deactivate:
                    return StateOfCardReaderType.Deactivate;
                case ManagerStateOfCardReaderType.Error:
                    return StateOfCardReaderType.Error;
                default:
                    // The message shows the raw number; a value cast from 7 gives
                    // "StateOfCardReaderType N°7 is not valid".
                    throw new ArgumentException("StateOfCardReaderType N°" + (int) stateOfCardReaderType + " is not valid");
            }
        }

        /// <summary>
        /// Convert to manager object
        /// </summary>
        public static ManagerStateOfCardReaderType Convert(StateOfCardReaderType stateOfCardReaderType)
        {
            switch (stateOfCardReaderType)
            {
                case StateOfCardReaderType.Activate:
                    return ManagerStateOfCardReaderType.Activate;
                case StateOfCardReaderType.Deactivate:
                    return ManagerStateOfCardReaderType.Deactivate;
                case StateOfCardReaderType.Error:
                    return ManagerStateOfCardReaderType.Error;
                default:
                    // The reverse direction uses the same message text, so the exception alone
                    // does not tell which direction failed.
                    throw new ArgumentException("StateOfCardReaderType N°" + (int) stateOfCardReaderType + " is not valid");
            }
        }
    }
}
