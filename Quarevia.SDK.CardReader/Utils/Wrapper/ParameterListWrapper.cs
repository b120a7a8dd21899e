using System;
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Utils.Wrapper
{
    /// <summary>
    /// Wrapper class for ParameterList
    /// </summary>
    static class ParameterListWrapper
    {
        /// <summary>
        /// Converts ParameterList(SDK) to ManagerParameterList (SDK Manager)
        /// </summary>
        /// <param name="parameterList">The ParameterList to convert</param>
        /// <returns>The ManagerParameterList converted</returns>
        internal static ManagerParameterList Convert(IParameterList parameterList)
        {
            // Entries are copied by index, so the result keeps the source order. A null input
            // throws on Count, unlike StringListWrapper, which returns an empty list for null.
            ManagerParameterList managerParamList = new ManagerParameterList();
            for (int i = 0; i < parameterList.Count; i++)
            {
                string key;
                string value;
                parameterList.Key(i, out key, out value);
                managerParamList.Add(key, value);
            }
            return managerParamList;
        } 

        /// <summary>
        /// Converts ManagerParameterList (SDK Manager) to ParameterList(SDK) 
        /// </summary>
        /// <param name="parameterList">The ManagerParameterList to convert</param>
        /// <returns>The ParameterList converted</returns>
        internal static IParameterList Convert(ManagerParameterList parameterList)
        {
            // Same index-order copy in the other direction; a null input also throws on Count
            // here.
            ParameterList sdkParamList = new ParameterList();
            for (int i = 0; i < parameterList.Count; i++)
            {
                string key;
                string value;
                parameterList.Key(i, out key, out value);
                sdkParamList.Add(key, value);
            }
            return sdkParamList;
        }
    }
}
