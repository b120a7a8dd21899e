using System;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.ReaderData
{
    /// <summary>
    /// This class contains informations about port
    /// This class is used to store the name of port and the parameters needed to open this port (called in IReaderManagerService openCardReader method)
    /// This class inherits from the IPortParameters interface
    /// </summary>
    public class PortParameters : IPortParameters
    {
        #region Members

        /// <summary>
        /// Never null: the constructor sets it with an empty default, and the setter only clears
        /// it, never drops it.
        /// </summary>
        private IParameterList _parameterList;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PortParameters class contains the elements copied from the specified collection and has sufficient capacity to accommodate the number of elements copied.
        /// </summary>
        /// <param name="name">The name of port</param>
        /// <param name="parameters">The parameter used to open the port</param>
        public PortParameters(string name, IParameterList parameters)
        {
            // Not validated; any string, including null or empty, is stored.
            Name = name;
            
            // The field is assigned directly rather than through Parameters, whose null branch
            // would call Clear on the still-null field.
            if (parameters == null)
                parameters = new ParameterList();

            _parameterList = parameters;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the port. (i.e. "WIFI", "COM1", "COM2", "COM3"...)
        /// This parameter is used to identifier the port type for instantiation by the SDK factory
        /// </summary>
        public string Name { get; set; }

        #endregion Properties

        #region IPortParameters Members

        /// <summary>
        /// Gets or sets an IParameterList describing all parameters needed to open the port
        /// </summary>
        public IParameterList Parameters
        {
            get { return _parameterList; }

            set
            {
                // Null empties the current list in place, so other holders of this same list also
                // see it cleared.
                if (value != null)
                    _parameterList = value;
                else
                    _parameterList.Clear();
            }
        }

        #endregion IPortParameters Members

        #region PublicMethods

        /// <summary>
        /// Deep copy this objet to a new object
        /// </summary>
        /// <returns>The new object, which is a copy of this instance</returns>
        public IPortParameters CopyTo()
        {
            // The name string is shared; the parameter list is duplicated through its own CopyTo.
            return new PortParameters(Name, Parameters.CopyTo());
        }

        /// <summary>
        /// Returns a string that represents PortParameters
        /// </summary>
        /// <returns>The string that represents PortParameters</returns>
        public override string ToString()
        {
            return "Port parameters: " + Name + ", [ " + _parameterList + "]";
        }

        #endregion PublicMethods
    }
}
