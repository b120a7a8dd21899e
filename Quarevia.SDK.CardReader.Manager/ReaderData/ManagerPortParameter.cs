/*
 * Holds a port name and its settings, which ReaderConfigurationWrapper passes to the access
 * factory.
 */
using Quarevia.SDK.CardReader.Manager.Utils;

namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    public class ManagerPortParameter
    {
        public string Name { get; set; }
        public ManagerParameterList Parameters { get; set; }
    }
}
