/*
 * Translates the card reader state between the SDK StateOfCardReader enum and the SDK Manager
 * ManagerStateOfCardReader enum. Each Convert overload has a case for the same thirteen states,
 * mapped name for name, so a state converted one way and back comes out unchanged.
 * ReaderStateWrapper calls these overloads when it rebuilds a reader state. Any value not handled
 * here therefore makes that whole conversion fail with ArgumentException.
 */
using System;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.ReaderState.Wrapper
{
    /// <summary>
    /// Wrapper class for StateOfCardReader
    /// </summary>
    static class StateOfCardReaderWrapper
{
        /// <summary>
        /// Converts ManagerStateOfCardReader (SDK Manager) to StateOfCardReader (SDK) 
        /// </summary>
        public static StateOfCardReader Convert(ManagerStateOfCardReader stateOfCardReader)
        {
            // Explicit cases, not a cast, keep each state paired with its same-named counterpart
            // whatever numbers the two enums assign.
            switch (stateOfCardReader)
            {
                case ManagerStateOfCardReader.CardNotAuthenticate:
                    return StateOfCardReader.CardNotAuthenticate;

                case ManagerStateOfCardReader.CardPresent:
                    return StateOfCardReader.CardPresent;

                case ManagerStateOfCardReader.Close:
                    return StateOfCardReader.Close;

                case ManagerStateOfCardReader.DriverObsolete:
                    return StateOfCardReader.DriverObsolete;

                case ManagerStateOfCardReader.CannotOpenPort:
                    return StateOfCardReader.CannotOpenPort;

                // This Error is a reader state in a different enum from the Error of
                // StateOfCardReaderType, though both are mapped name for name.
                case ManagerStateOfCardReader.Error:
                    return StateOfCardReader.Error;

                case ManagerStateOfCardReader.FirmwareObsolete:
                    return StateOfCardReader.FirmwareObsolete;

                case ManagerStateOfCardReader.NoCard:
                    return StateOfCardReader.NoCard;

                case ManagerStateOfCardReader.NotInit:
                    return StateOfCardReader.NotInit;

                case ManagerStateOfCardReader.NotResponding:
                    return StateOfCardReader.NotResponding;

                case ManagerStateOfCardReader.Open:
                    return StateOfCardReader.Open;

                case ManagerStateOfCardReader.DriverNotInstalled:
                    return StateOfCardReader.DriverNotInstalled;

                case ManagerStateOfCardReader.SecurityReaderAccess:
                    return StateOfCardReader.SecurityReaderAccess;

                // Reached for any value outside the thirteen cases. For example,
                // (ManagerStateOfCardReader)42 throws "StateOfCardReader N°42 is not valid".
                default:
                    throw new ArgumentException("StateOfCardReader N°" + (int)stateOfCardReader +
                                                " is not valid");
            }
        }

        /// <summary>
        /// Converts StateOfCardReader (SDK) to ManagerStateOfCardReader (SDK Manager)
        /// </summary>
        public static ManagerStateOfCardReader Convert(StateOfCardReader stateOfCardReader)
        {
            // Lists the same states as the overload above; a state present in only one direction
            // converts one way and throws coming back.
            switch (stateOfCardReader)
            {
                case (StateOfCardReader.CardNotAuthenticate):
                    return ManagerStateOfCardReader.CardNotAuthenticate;

                case (StateOfCardReader.CardPresent):
                    return ManagerStateOfCardReader.CardPresent;

                case (StateOfCardReader.Close):
                    return ManagerStateOfCardReader.Close;

                case (StateOfCardReader.DriverObsolete):
                    return ManagerStateOfCardReader.DriverObsolete;

                case (StateOfCardReader.CannotOpenPort):
                    return ManagerStateOfCardReader.CannotOpenPort;

                case (StateOfCardReader.Error):
                    return ManagerStateOfCardReader.Error;

                case (StateOfCardReader.FirmwareObsolete):
                    return ManagerStateOfCardReader.FirmwareObsolete;

                case (StateOfCardReader.NoCard):
                    return ManagerStateOfCardReader.NoCard;

                case (StateOfCardReader.NotInit):
                    return ManagerStateOfCardReader.NotInit;

                case (StateOfCardReader.NotResponding):
                    return ManagerStateOfCardReader.NotResponding;

                case (StateOfCardReader.Open):
                    return ManagerStateOfCardReader.Open;

                case (StateOfCardReader.DriverNotInstalled):
                    return ManagerStateOfCardReader.DriverNotInstalled;

                // The two switches list their cases in the same order, ending with
                // SecurityReaderAccess, so they can be compared line by line.
                case (StateOfCardReader.SecurityReaderAccess):
                    return ManagerStateOfCardReader.SecurityReaderAccess;

                default:
                    // Throwing, rather than falling back to a state such as Error, means an
                    // unknown value never reaches the Manager disguised as a known one.
                    throw new ArgumentException("StateOfCardReader N°" + (int)stateOfCardReader +
                                                " is not valid");
            }
        }
    }
}
