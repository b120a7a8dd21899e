using System.Text;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.Utils
{
    /// <summary>
    /// Manage reading and writing in an ini file
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// List of sections of ini file
        /// </summary>
        private readonly IniSectionList _data;

        /// <summary>
        /// Constructor of Ini file manager
        /// </summary>
        /// <param name="structure">Structuration of ini file</param>
        public IniFile(byte[] structure)
        {
            // Lines split on '\r' only. For "\r\n" endings the leading '\n' is removed by Trim
            // below, but a text using only '\n' becomes a single line.
            var lines = new string(Encoding.UTF8.GetChars(structure)).Split('\r');

            _data = new IniSectionList();
            IniSection section = null;

            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i].Trim();

                // Empty lines and lines starting with ':' are skipped.
                if (line.Length <= 0 || line[0] == ':')
                    continue;

                if ((line[0] == '[') && (line[line.Length - 1] == ']'))
                {
                    // The name is the text between the first '[' and the last ']', lowercased.
                    // Duplicate sections are all kept, but reads and writes only reach the first.
                    section = new IniSection {Name = line.Substring(1, line.LastIndexOf(']') - 1).ToLower()};
                    _data.Add(section);
                }
                else
                {
                    // Key lines before the first section header are dropped.
                    if (section == null) continue;

                    var separatorIndex = line.IndexOf('=');
                    // Lines without '=' or starting with '=' are ignored.
                    if (separatorIndex <= 0) continue;

                    var key = line.Substring(0, separatorIndex).ToLower();
                    // Only the whole line is trimmed, so "S_NUM = 3" stores key "s_num " and value
                    // " 3", and a lookup of "S_NUM" misses it.
                    var value = line.Substring(separatorIndex + 1);

                    // Duplicate keys are appended; lookups return the first one.
                    section.Parameters.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Write a parameter in ini file
        /// </summary>
        /// <param name="section">Section of ini file</param>
        /// <param name="key">Parameter to change</param>
        /// <param name="value">New parameter value</param>
        public void IniWriteValue(string section, string key, string value)
        {
            var tempSection = section.ToLower();
            // Only changes a key that already exists in the first matching section. A missing
            // section is ignored, and a missing key throws ConfigurationException.
            for (var i = 0; i < _data.Count; i++)
            {
                var s = _data[i];
                if (tempSection != s.Name)
                    continue;

                s.Parameters[key.ToLower()] = value;
                break;
            }
        }

        /// <summary>
        /// Read a parameter in ini file
        /// </summary>
        /// <param name="section">Section of ini file</param>
        /// <param name="key">Parameter to change</param>
        /// <returns>Parameter value</returns>
        public string IniReadValue(string section, string key)
        {
            // A missing section gives an empty string, but a missing key in an existing section
            // throws ConfigurationException. The segment parser relies on this difference.
            var tempSection = section.ToLower();
            for (var i = 0; i < _data.Count; i++)
            {
                var s = _data[i];
                if (tempSection != s.Name)
                    continue;

                return s.Parameters[key.ToLower()];
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Section of an ini file
    /// </summary>
    public class IniSection
    {
        /// <summary>
        /// Name of section
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Parameters
        /// </summary>
        public ParameterList Parameters { get; set; }

        public IniSection()
        {
            Parameters = new ParameterList();
        }
    }

    /// <summary>
    /// List of ini sections
    /// </summary>
    public class IniSectionList
    {
        /// <summary>
        /// List of section
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Get IniSection At specific index
        /// </summary>
        public IniSection this[int index] 
        {
            get 
            {
                return (IniSection)_arraylist[index];
            }
            set 
            {
                _arraylist[index] = value;
            }
        }
        /// <summary>
        /// Number of section
        /// </summary>
        public int Count 
        {
            get 
            {
                return _arraylist.Count;
            }
        }


        /// <summary>
        /// Add a section
        /// </summary>
        /// <param name="value">section to add</param>
        public void Add(IniSection value) 
        {
            _arraylist.Add(value);
        }

        /// <summary>
        /// Remove all sections
        /// </summary>
        public void Clear() 
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove a section
        /// </summary>
        /// <param name="value">section to remove</param>
        public void Remove(IniSection value) 
        {
            _arraylist.Remove(value);
        }
    }

}
