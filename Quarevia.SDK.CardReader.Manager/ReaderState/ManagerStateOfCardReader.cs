using Quarevia.SDK.CardReader.Manager.ReaderValue;

namespace Quarevia.SDK.CardReader.Manager.ReaderState
{
    /// <summary>
    /// Description of cardReaderState
    /// </summary>
    public enum ManagerStateOfCardReader
    {
        /// <summary>
        /// Not initialized State
        /// </summary>
        NotInit = 0,

        /// <summary>
        /// Reader can not speak
        /// </summary>
        Close = 1,

        /// <summary>
        /// Reader is open.
        /// </summary>
        Open = 101,
        /// <summary>
        /// There is no media in range of the reader
        /// </summary>
        NoCard = 102,
        /// <summary>
        /// Media In range
        /// </summary>
        CardPresent = 103,

        /// <summary>
        /// The secure access module is not correctly authenticated.
        /// </summary>
        CardNotAuthenticate = 104,

        /// <summary>
        /// Reader There is a problem with the reader
        /// </summary>
        NotResponding = 201,

        /// <summary>
        /// It's impossible to open the serial port.
        /// </summary>
        CannotOpenPort = 203,


        /// <summary>
        /// The Kernel driver Smart Card Reader is not installed on
        /// the computer.
        /// </summary>
        DriverNotInstalled = 204,

        /// <summary>
        /// It's impossible to update or read the security reader
        /// with the specific <see cref="ICardReaderValue.Configuration"/>
        /// associated.
        /// <br />
        /// Possible reason :
        /// <ul>
        /// <li>It is impossible to write (probably because there is
        /// another software that already use it.)</li>
        /// <li>The <see cref="ICardReaderValue.Configuration"/> is not
        /// correct.</li>
        /// <li>The Secure Access Module is missing.</li>
        /// </ul>
        /// </summary>
        SecurityReaderAccess = 205,

        /// <summary>
        /// The firmware of the reader is obsolete
        ///  <br />
        /// This state is also use when the reader need a firmware update
        /// </summary>
        FirmwareObsolete = 206,

        /// <summary>
        /// The Kernel driver Smart Card Reader is obsolete on the
        /// computer.
        /// </summary>
        DriverObsolete = 207,

        /// <summary>
        /// General Error, this case happen if it's impossible to
        /// recognize the reader
        /// </summary>
        Error = 208
    }
}
