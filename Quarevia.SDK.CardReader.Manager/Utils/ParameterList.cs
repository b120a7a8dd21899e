/*
 * Contract-side ordered list of string key/value pairs handed to devices, stored as private Data
 * records in an ObjectList and searched linearly. Unlike ManagerParameterList, lookup, update,
 * removal and Contains ignore case by uppercasing both sides with the current culture. Keys and
 * Key still return names as they were added. Duplicates are allowed, and the first match wins.
 */
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    internal class ParameterList : IParameterList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        private class Data
        {
            public string Key;
            public string Value;
        }

        public void Add(string key, string value)
        {
            _arraylist.Add(new Data() { Key = key, Value = value });
        }

        public int Count
        {
            get { return _arraylist.Count; }
        }

        public string this[string key]
        {
            get
            {
                // The argument is uppercased in place, so a null key throws here. The exception
                // below also reports the uppercased name: "baud" becomes "BAUD isn't a valid key".
                key = key.ToUpper();

                for (int i = 0; i < _arraylist.Count; i++)
                {
                    if (((Data) _arraylist[i]).Key.ToUpper() == key)
                    {
                        return ((Data) _arraylist[i]).Value;
                    }
                }

                throw new ConfigurationException(key + " isn't a valid key");
            }
            set
            {
                // The setter changes only the first matching pair and never adds a key.
                key = key.ToUpper();

                for (int i = 0; i < _arraylist.Count; i++)
                {
                    if (((Data) _arraylist[i]).Key.ToUpper() == key)
                    {
                        ((Data) _arraylist[i]).Value = value;
                        return;
                    }
                }

                throw new ConfigurationException(key + " isn't a valid key");
            }
        }

        public void Clear()
        {
            _arraylist.Clear();
        }

        public void Remove(string key)
        {
            key = key.ToUpper();

            for (int i = 0; i < _arraylist.Count; i++)
            {
                if (((Data) _arraylist[i]).Key.ToUpper() == key)
                {
                    // i-- revisits the same index after the removal shifts later items down, so
                    // every pair whose key matches in any case is removed; "Port" and "PORT" both
                    // go.
                    _arraylist.Remove(_arraylist[i--]);
                }
            }
        }

        public bool Contains(string key)
        {
            key = key.ToUpper();

            for (int i = 0; i < _arraylist.Count; i++)
            {
                if (((Data) _arraylist[i]).Key.ToUpper() == key)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a new StringList on each call, so editing the result does not change this list.
        /// </summary>
        public IStringList Keys()
        {
            IStringList result = new StringList();

            for (int i = 0; i < _arraylist.Count; i++)
            {
                result.Add(((Data) _arraylist[i]).Key);
            }

            return result;
        }

        public void Key(int index, out string key, out string value)
        {
            key = ((Data) _arraylist[index]).Key;
            value = ((Data) _arraylist[index]).Value;
        }
    }
}
