using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.Utils
{
    /// <summary>
    /// List of parameters
    /// </summary>
    public class ParameterList : IParameterList
    {
        /// <summary>
        /// Internal class for parameter
        /// </summary>
        private class Data
        {
            /// <summary>
            /// Key of data
            /// </summary>
            public string Key;
            /// <summary>
            /// Value of data
            /// </summary>
            public string Value;
        }

        /// <summary>
        /// List of parameters
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Add a pair key value in list
        /// </summary>
        /// <param name="key">Key of parameter</param>
        /// <param name="value">Value of parameter</param>
        public void Add(string key, string value)
        {
            // No duplicate check: a second Add with the same key is invisible to the indexer and
            // Contains, and Remove deletes both.
            _arraylist.Add(new Data { Key = key, Value = value });
        }

        /// <summary>
        /// Number of parameter in list
        /// </summary>
        public int Count
        {
            get
            {
                return _arraylist.Count;
            }
        }

        /// <summary>
        /// Get/Set parameter from a key
        /// </summary>
        /// <param name="key">Key of parameter</param>
        /// <returns>Value of parameter</returns>
        public string this[string key]
        {
            get
            {
                // Keys match case-insensitively through ToUpper, while Keys() returns them with
                // the case they were added with.
                key = key.ToUpper();
                for (var i = 0; i < _arraylist.Count; i++)
                {
                    if (
                        (((Data)_arraylist[i]).Key.ToUpper() == key)
                    )
                        return ((Data)_arraylist[i]).Value;
                }
                // The message shows the key uppercased.
                throw new ConfigurationException(key + " isn't a valid key");
            }
            set
            {
                // The setter never adds an entry; new keys must go through Add.
                key = key.ToUpper();
                for (var i = 0; i < _arraylist.Count; i++)
                {
                    if (
                        (((Data)_arraylist[i]).Key.ToUpper() == key)
                    )
                    {
                        ((Data)_arraylist[i]).Value = value;
                        return;
                    }
                }
                throw new ConfigurationException(key + " isn't a valid key");
            }
        }

        /// <summary>
        /// Remove all parameter in list
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove a specific parameter
        /// </summary>
        /// <param name="key">Key of parameter to remove</param>
        public void Remove(string key)
        {
            key = key.ToUpper();
            for (var i = 0; i < _arraylist.Count; i++)
            {
                if (((Data)_arraylist[i]).Key.ToUpper() == key)
                    _arraylist.Remove(_arraylist[i--]);
            }
        }
        /// <summary>
        /// True if list contain key
        /// </summary>
        /// <param name="key">Key of parameter</param>
        /// <returns>True if list contain key</returns>
        public bool Contains(string key)
        {
            key = key.ToUpper();
            for (var i = 0; i < _arraylist.Count; i++)
            {
                if (((Data)_arraylist[i]).Key.ToUpper() == key)
                    return true;
            }

            return false;
        }                        

        /// <summary>
        /// Get all keys
        /// </summary>
        /// <returns>List of all key</returns>
        public IStringList Keys()
        {
            var result = new StringList();

            for (var i = 0; i < _arraylist.Count; i++)
            {
                result.Add(((Data)_arraylist[i]).Key);
            }
            
            return result;
        }

        /// <summary>
        /// Get specific pair key value at a specific index
        /// </summary>
        /// <param name="index">Index of items</param>
        /// <param name="key">Key found</param>
        /// <param name="value">Value found</param>
        public void Key(int index, out string key, out string value)
        {
            key = ((Data)_arraylist[index]).Key;
            value = ((Data)_arraylist[index]).Value;  
        }
       
    }
}
