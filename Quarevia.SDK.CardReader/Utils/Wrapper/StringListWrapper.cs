using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Utils.Wrapper
{
    /// <summary>
    /// Wrapper class for StringList
    /// </summary>
    static class StringListWrapper
    {
        /// <summary>
        /// Converts StringList (SDK) to ManagerStringList (SDK Manager) 
        /// </summary>
        public static ManagerStringList Convert(IStringList stringList)
        {
            // The null check sits in the loop condition, so a null input yields an empty list
            // rather than null or an exception.
            ManagerStringList managerStringList = new ManagerStringList();
            for (int i = 0; stringList != null && i < stringList.Count; i++)
            {
                string value = stringList[i];
                managerStringList.Add(value);
            }
            return managerStringList;
        }

        /// <summary>
        /// Converts ManagerStringList (SDK Manager) to StringList (SDK) 
        /// </summary>
        public static IStringList Convert(ManagerStringList stringList)
        {
            // As above: null gives an empty StringList, and values are copied in index order.
            StringList sdkStringList = new StringList();
            for (int i = 0; stringList != null && i < stringList.Count; i++)
            {
                string value = stringList[i];
                sdkStringList.Add(value);
            }
            return sdkStringList;
        }
    }
}
