using System;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Utils.Wrapper;

namespace Quarevia.SDK.CardReader.ReaderData.Wrapper
{
    /// <summary>
    /// Wrapper class for PortParameters
    /// </summary>
    static class PortParameterWrapper
    {
        /// <summary>
        /// Converts ManagerPortParameter (SDK Manager) to IPortParameters (SDK) 
        /// </summary>
        public static IPortParameters Convert(ManagerPortParameter portParameters)
        {
            // The argument must not be null. The result is never null; a null converted list
            // becomes an empty ParameterList.
            return new PortParameters(portParameters.Name, ParameterListWrapper.Convert(portParameters.Parameters));
        }

        /// <summary>
        /// Converts IPortParameters (SDK) to ManagerPortParameter (SDK Manager) 
        /// </summary>
        public static ManagerPortParameter Convert(IPortParameters portParameters)
        {
            // The argument must not be null. Port parameters read from a CardReaderConfiguration
            // never are, since its setter replaces null.
            return new ManagerPortParameter { Name = portParameters.Name, Parameters = ParameterListWrapper.Convert(portParameters.Parameters) };
        }
    }
}
