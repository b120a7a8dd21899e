/*
 * Copies strings one by one between ManagerStringList and the contract StringList in both
 * directions, keeping order, duplicates and nulls. The result is always a new list, so later
 * changes to the source do not carry over.
 */
using Quarevia.SDK.CardReader.Contracts.Utils;
using ManagerStringList = Quarevia.SDK.CardReader.Manager.Utils.ManagerStringList;
using StringList = Quarevia.SDK.CardReader.Manager.Utils.StringList;

namespace Quarevia.SDK.CardReader.Manager.Utils.Wrapper
{
    internal static class StringListWrapper
    {
        public static ManagerStringList Convert(IStringList stringList)
        {
            ManagerStringList result = new ManagerStringList();

            for (int i = 0; i < stringList.Count; i++)
            {
                result.Add(stringList[i]);
            }

            return result;
        }

        public static IStringList Convert(ManagerStringList stringList)
        {
            IStringList result = new StringList();

            for (int i = 0; i < stringList.Count; i++)
            {
                result.Add(stringList[i]);
            }

            return result;
        }
    }
}
