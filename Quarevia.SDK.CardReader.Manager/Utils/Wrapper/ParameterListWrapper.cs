/*
 * Copies key/value pairs between the manager and contract parameter lists by index, keeping their
 * order and any duplicates. Each call builds a new list, so later edits on one side are not seen
 * on the other. After copying into ParameterList, lookups ignore key case.
 */
using Quarevia.SDK.CardReader.Contracts.Utils;
using ManagerParameterList = Quarevia.SDK.CardReader.Manager.Utils.ManagerParameterList;
using ParameterList = Quarevia.SDK.CardReader.Manager.Utils.ParameterList;

namespace Quarevia.SDK.CardReader.Manager.Utils.Wrapper
{
    internal static class ParameterListWrapper
    {
        internal static ManagerParameterList Convert(IParameterList parameterList)
        {
            ManagerParameterList result = new ManagerParameterList();

            // Keys keep their original case, because Key returns them exactly as they were added.
            for (int i = 0; i < parameterList.Count; i++)
            {
                string key;
                string value;

                parameterList.Key(i, out key, out value);

                result.Add(key, value);
            }

            return result;
        }

        internal static IParameterList Convert(ManagerParameterList parameterList)
        {
            IParameterList result = new ParameterList();

            for (int i = 0; i < parameterList.Count; i++)
            {
                string key;
                string value;

                parameterList.Key(i, out key, out value);

                result.Add(key, value);
            }

            return result;
        }
    }
}
