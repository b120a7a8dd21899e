/*
 * Turns a ChipMan script, given as UTF-8 bytes, into command lines. Each line separated by LF is
 * trimmed. Blank lines and lines starting with ';' become entries with an empty command. Other
 * lines are split on commas into a command and parameters, and every variable key in the
 * parameters is replaced by its value.
 */
using System.Text;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Mifare.Structure.Parser
{
    public class ChipmanParser
    {

        public ChipManCommandLineList ParseFile(byte[] chipmanFile, IParameterList variables)
        {

            // Splitting on LF alone leaves the CR of CRLF files at each line end, which is trimmed
            // below.
            string[] lines = new string(Encoding.UTF8.GetChars(chipmanFile)).Split((char)0x0A);

            ChipManCommandLineList commandlines = new ChipManCommandLineList();

            foreach (string str in lines)
            {

                //parsing a command line 
                string line = str.TrimEnd((char) 0x0D).Trim(' ');
                if ((line.Length == 0)||(line[0]==';'))
                {
                    commandlines.Add(new ChipManCommandLine{Command = string.Empty});
                    continue; // empty or comment line
                }

                // Commas are not escaped, so "CMD,a,b" gives command CMD with parameters a and b;
                // the command itself gets no variable replacement.
                string[] comps = line.Split(',');

                ChipManCommandLine c = new ChipManCommandLine();
                
                for(int i=0;i<comps.Length;i++)
                {
                    if(i==0)
                    {
                        // first part is the command type
                        c.Command = comps[i];
                        continue;
                    }

                    // find if there are variables for replacement
                    for (int j = 0; j < variables.Count;j++ )
                    {
                        // Keys are applied in order on already replaced text, so with A→B then
                        // B→C, "A" ends as "C".
                        string key = variables.Keys()[j];
                        comps[i] = comps[i].Replace(key, variables[key]);
                    }

                    // other parts are parameters
                    c.Params.Add(comps[i]);
                }
                // A line such as ",x" has an empty command and is dropped, unlike blank lines,
                // which were kept as empty entries.
                if(c.Command != null && c.Command != string.Empty)
                    commandlines.Add(c);
            }
            return commandlines;
        }
    }
}
