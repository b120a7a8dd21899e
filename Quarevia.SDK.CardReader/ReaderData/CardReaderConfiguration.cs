using System;
using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.ReaderData
{
    /// <summary>
    /// This class contains the card reader configuration
    /// This class inherits from the ICardReaderConfiguration interface
    /// </summary>
    public class CardReaderConfiguration : ICardReaderConfiguration
    {
        #region Members

        /// <summary>
        /// Both fields are kept non-null: the constructor rejects null port parameters, and the
        /// setters substitute defaults for null.
        /// </summary>
        private IPortParameters _portParameters;
        private IMediaConfigurationList _mediasConfiguration;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CardReaderConfiguration class
        /// </summary>
        /// <param name="modelType">Type of card reader's model to use. (i.e. SCRAUTH-F250-5-WLT)</param>
        /// <param name="mediasConfiguration">The medias configuration to use to configure the card reader</param>
        /// <param name="portType">The type of port to use. (i.e. WIFI)</param>
        /// <param name="portParameters">The port seetting used to open the port</param>
        /// <param name="mediaRemoveTimeout">Media removal delay</param>
        /// <param name="loggingService">Logging service for sdk logging purpose</param>
        public CardReaderConfiguration(string modelType, IMediaConfigurationList mediasConfiguration, string portType, IPortParameters portParameters, int mediaRemoveTimeout, ILoggingService loggingService)
        {
            // Only the constructor rejects null here; assigning null to PortParameters later
            // installs a port with an empty name and an empty parameter list.
            if (portParameters == null)
                throw new ArgumentNullException("portParameters");

            ModelType = modelType;
            // Goes through the setter, so a null list becomes an empty MediaConfigurationList.
            MediasConfiguration = mediasConfiguration;
            PortType = portType;
            PortParameters = portParameters;
            // Stored without a range check; any int, including zero or a negative value, is
            // accepted.
            MediaRemoveTimeout = mediaRemoveTimeout;
            // May be null; the five-argument constructor always passes null.
            LoggingService = loggingService;
        }

        /// <summary>
        /// Initializes a new instance of the CardReaderConfiguration class
        /// </summary>
        /// <param name="modelType">Type of card reader's model to use. (i.e. SCRAUTH-F250-5-WLT)</param>
        /// <param name="mediasConfiguration">The medias configuration to use to configure the card reader</param>
        /// <param name="portType">The type of port to use. (i.e. WIFI)</param>
        /// <param name="portParameters">The port seetting used to open the port</param>
        /// <param name="mediaRemoveTimeout">Media removal delay</param>
        public CardReaderConfiguration(string modelType, IMediaConfigurationList mediasConfiguration, string portType, IPortParameters portParameters, int mediaRemoveTimeout):this(modelType, mediasConfiguration, portType, portParameters, mediaRemoveTimeout, null)
        {
        }
        #endregion Constructors

        #region ICardReaderConfiguration Members

        /// <summary>
        /// Gets or sets the model type to use for the card reader.
        /// </summary>
        /// <value>The model type of the card reader to use</value>
        public string ModelType { get; set; }

        /// <summary>
        /// Gets or sets the port type to use
        /// </summary>
        /// <value>The port type to use</value>
        public string PortType { get; set; }

        /// <summary>
        /// Gets or sets the port setting used when the port will open
        /// </summary>
        /// <value>The port parameter used when the port will open</value>
        public IPortParameters PortParameters
        {
            get { return _portParameters; }
            // The PortParameters constructor turns the null list into an empty ParameterList.
            set { _portParameters = (value == null) ? new PortParameters(string.Empty, null) : value; }
        }

        /// <summary>
        /// Gets or sets the medias configuration used when the port will open
        /// </summary>
        /// <value>The medias configuration used when the port will open</value>
        public IMediaConfigurationList MediasConfiguration
        {
            get { return _mediasConfiguration; }
            set { _mediasConfiguration = value ?? new MediaConfigurationList(); }
        }

        /// <summary>
        /// Gets or sets the media removal delay
        /// </summary>
        /// <value>The media removal delay</value>
        public int MediaRemoveTimeout { get; set; }

        /// <summary>
        /// Gets or sets the service for logging sdk purpose
        /// </summary>
        /// <value>A service object implementing ILoggingService interface</value>
        public ILoggingService LoggingService { get; set; }

        #endregion ICardReaderConfiguration Members

        #region PublicMethods

        /// <summary>
        /// Deep copy this objet to a new object
        /// </summary>
        /// <returns>The new object, which is a copy of this instance</returns>
        public ICardReaderConfiguration CopyTo()
        {
            // Port parameters and the media list are duplicated through their own CopyTo. The
            // logging service is passed by reference, so the copy logs to the same service.
            // Strings are shared.
            return new CardReaderConfiguration(ModelType, MediasConfiguration.CopyTo(), PortType, PortParameters.CopyTo(), MediaRemoveTimeout, LoggingService);
        }

        /// <summary>
        /// Returns a string that represents the CardReaderConfiguration
        /// </summary>
        /// <returns>The string that represents the CardReaderConfiguration</returns>
        public override string ToString()
        {
            // Nested objects print through their own ToString; neither is null here, because both
            // setters replace null.
            return ("CardReader configuration: " + ModelType + ", Remove timeout: " + MediaRemoveTimeout + ", port type: " + PortType + "[ " + 
                   PortParameters + "], [ Medias configuration: " + MediasConfiguration + "]");
        }

        #endregion PublicMethods
    }
}
