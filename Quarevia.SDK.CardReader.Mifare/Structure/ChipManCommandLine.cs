/*
 * One parsed script line: its command word and its comma-separated parameters.
 */
using Quarevia.SDK.CardReader.Commons.Utils;

namespace Quarevia.SDK.CardReader.Mifare.Structure
{
    public class ChipManCommandLine
    {
        public string Command;

        public StringList Params = new StringList();
    }
}
