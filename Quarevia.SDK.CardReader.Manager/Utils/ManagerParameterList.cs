/*
 * Public ordered list of string key/value pairs, kept as private Data records in an ObjectList and
 * searched linearly. Keys are matched case-sensitively, duplicates are allowed, and lookups take
 * the first match. ParameterListWrapper copies the entries by index to and from the contract
 * ParameterList, which ignores key case.
 */
using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.Utils;
using ManagerObjectList = Quarevia.SDK.CardReader.Manager.Utils.ManagerObjectList;
using ManagerStringList = Quarevia.SDK.CardReader.Manager.Utils.ManagerStringList;

namespace Quarevia.SDK.CardReader.Manager.Utils
{
    public class ManagerParameterList
    {
        private readonly IObjectList _arraylist = new ObjectList();

        private class Data
        {
            public string Key;
            public string Value;
        }

        /// <summary>
        /// Adds without checking for an existing key, so adding "Port" twice keeps both entries,
        /// and the indexer only ever reaches the first one.
        /// </summary>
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
                for (int i = 0; i < _arraylist.Count; i++)
                {
                    if (((Data) _arraylist[i]).Key == key)
                    {
                        return ((Data) _arraylist[i]).Value;
                    }
                }

                // An unknown key raises a ConfigurationException instead of returning null.
                throw new ConfigurationException(key + " isn't a valid key");
            }
            // The setter only updates an existing pair; new keys must go through Add.
            set
            {
                for (int i = 0; i < _arraylist.Count; i++)
                {
                    if (((Data) _arraylist[i]).Key == key)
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
            for (int i = 0; i < _arraylist.Count; i++)
            {
                if (((Data) _arraylist[i]).Key == key)
                {
                    // Remove finds this exact Data record, and i-- makes the loop recheck the same
                    // index after later items shift down. With [A, B, A], index 0 is removed, B is
                    // rechecked at index 0, and then the A now at index 1 is removed.
                    _arraylist.Remove(_arraylist[i--]);
                }
            }
        }

        public ManagerStringList Keys()
        {
            ManagerStringList result = new ManagerStringList();

            for (int i = 0; i < _arraylist.Count; i++)
            {
                result.Add(((Data) _arraylist[i]).Key);
            }

            return result;
        }

        /// <summary>
        /// Exposes pairs by position for copying; an index outside 0 to Count-1 throws from the
        /// underlying list.
        /// </summary>
        public void Key(int index, out string key, out string value)
        {
            key = ((Data) _arraylist[index]).Key;
            value = ((Data) _arraylist[index]).Value;
        }
    }
}
