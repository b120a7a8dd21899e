using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.ReaderData
{
    /// <summary>
    /// This class contains informations about the card reader.
    /// This class inherits from the ICardReaderInformation interface
    /// </summary>
    public class CardReaderInformation : ICardReaderInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CardReaderInformation class
        /// </summary>
        /// <param name="configuration">The card reader configuration</param>
        /// <param name="firmware">The firmware version's name</param>
        /// <param name="mediasTypeSupported">The medias supported by the card reader</param>
        /// <param name="information">Additional information</param>
        public CardReaderInformation(ICardReaderConfiguration configuration, string firmware, IStringList mediasTypeSupported, IParameterList information)
        {
            // No argument is checked or replaced; unlike CardReaderConfiguration, no empty
            // defaults are substituted and nulls are stored as given.
            Configuration = configuration;
            Firmware = firmware;
            MediasTypeSupported = mediasTypeSupported;
            Information = information;
        }

        #endregion Constructors

        #region ICardReaderInformation Members

        /// <summary>
        /// Gets or sets the current card reader configuration used. 
        /// </summary>
        public ICardReaderConfiguration Configuration { get; set; }

        /// <summary>
        /// Gets or sets the firmware version's name used in the card reader
        /// </summary>
        public string Firmware { get; set; }

        /// <summary>
        /// Gets or sets the medias type supported by the card reader.
        /// </summary>
        public IStringList MediasTypeSupported { get; set; }

        /// <summary>
        /// Gets or sets the additional informations like the hardware revision and serial number
        /// </summary>
        public IParameterList Information { get; set; }

        #endregion ICardReaderInformation Members

        #region PublicMethods

        /// <summary>
        /// Returns a string that represents the CardReaderInformation
        /// </summary>
        /// <returns>The string that represents the CardReaderInformation</returns>
        public override string ToString()
        {
            // Configuration, MediasTypeSupported and Information must be non-null here, because
            // ToString is called on each of them. A null Firmware prints as an empty string.
            return "[ Card reader information: " + Configuration.ToString() + ", Firmware = " + Firmware + ", Medias type supported: " +
                    MediasTypeSupported.ToString() + ", Information: " + Information.ToString() + "]";
        }

        #endregion PublicMethods
    }
}
