using System;

namespace Quarevia.SDK.CardReader.Utils
{
    /// <summary>
    /// This class inherits from the IParameter interface
    /// It represents a key/value pair of a ParameterList
    /// </summary>
    public class Parameter : IParameter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Parameter class with its key and its value
        /// </summary>
        /// <param name="key">The parameter key</param>
        /// <param name="value">The parameter value</param>
        public Parameter(String key, String value)
        {
            // Nothing is validated, so either part may be null. A null key later fails in
            // ParameterList lookups, which upper-case keys.
            Key = key;
            Value = value;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the parameter key
        /// </summary>
        public String Key { get; set; }

        /// <summary>
        /// Gets or sets the parameter value
        /// </summary>
        public String Value { get; set; }

        #endregion Properties
    }
}
