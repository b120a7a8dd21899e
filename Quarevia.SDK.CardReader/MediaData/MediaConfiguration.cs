using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData
{
    /// <summary>
    /// This class represents a media configuration
    /// </summary>
    public class MediaConfiguration : IMediaConfiguration
    {
        #region Members

        /// <summary>
        /// Never null after construction: the constructor supplies an empty list, and the setter
        /// empties the list rather than dropping it.
        /// </summary>
        private IParameterList _parameters;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the MediaConfiguration class
        /// </summary>
        /// <param name="mediaTypeName">Media type (i.e. iClass, MIFARE)</param>
        /// <param name="parameterList">Media structures configurations parameters</param>
        public MediaConfiguration(string mediaTypeName, IParameterList parameterList)
        {
            // Swapped for an empty list before the setter runs, because the setter's null branch
            // calls Clear on the current list and at this point there is none yet.
            if (parameterList == null)
                parameterList = new ParameterList();
                        
            MediaTypeName = mediaTypeName;
            Parameters = parameterList;
        }

        #endregion Constructors

        #region IMediaConfiguration Members

        /// <summary>
        /// Gets or sets the name of this media type
        /// </summary>
        public string MediaTypeName { get; set; }

        /// <summary>
        /// Gets the additional parameters related to this media type
        /// </summary>
        public IParameterList Parameters
        {
            get { return _parameters; }

            set
            {
                // A null value keeps the current instance and empties it, so any other holder of
                // that same list also sees it cleared.
                if (value != null)
                    _parameters = value;
                else
                    _parameters.Clear();
            }
        }

        #endregion IMediaConfiguration Members

        #region PublicMethods

        /// <summary>
        /// Deep copy this objet to a new object
        /// </summary>
        /// <returns>The new object, which is a copy of this instance</returns>
        public IMediaConfiguration CopyTo()
        {
            // The type name string is shared; only the parameter list is duplicated, through its
            // own CopyTo.
            return new MediaConfiguration(MediaTypeName, Parameters.CopyTo());
        }

        /// <summary>
        /// Returns a string that represents the MediaConfiguration
        /// </summary>
        /// <returns>The string that represents the MediaConfiguration</returns>
        public override string ToString()
        {
            return ("[ Medias type name : " + MediaTypeName + ", " + Parameters + "]");
        }

        #endregion PublicMethods
    }
}
