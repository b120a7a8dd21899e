using Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Manager.ReaderState;

namespace Quarevia.SDK.CardReader.Manager.ReaderValue
{
    /// <summary>
    /// Define the CardReaderValue have to implement
    /// </summary>
    internal interface ICardReaderValue
    {

        /// <summary>
        /// Used to access to the instance CardReader.
        /// </summary>
        ICardReaderDevice CardReaderDevice { get; set; }

        /// <summary>
        /// register the CardReader Configuration
        /// </summary>
        ManagerReaderConfiguration Configuration { get; set; }


        /// <summary>
        /// Used by the Card Reader Manager to tell us if it's possible to use of this card reader
        /// </summary>
        bool Valid { get; set; }

        /// <summary>
        /// State of CardReader Type
        /// </summary>
        ManagerReaderState State { get; set; }
    }
}
