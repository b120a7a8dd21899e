using System;

namespace Quarevia.SDK.CardReader.Utils
{
    /// <summary>
    /// This class inherits from the IParameterList interface
    /// It represents an ordered collection of IParameter elements 
    /// </summary>
    public class ParameterList : IParameterList
    {
        #region Members

        /// <summary>
        /// Entries stay in insertion order, and duplicate keys are possible because Add never
        /// checks.
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ParameterList class contains the elements copied from the specified collection and has sufficient capacity to accommodate the number of elements copied.
        /// </summary>
        /// <param name="parameters">The collection whose elements are copied to the new list.</param>
        public ParameterList(params IParameter[] parameters)
        {
            // Only key and value are copied, so later changes to the passed IParameter objects are
            // not seen. Calling with no arguments gives an empty list.
            foreach (IParameter parameter in parameters)
            {
                Add(parameter.Key, parameter.Value);
            }
        }

        #endregion Constructors

        #region Indexers

        /// <summary>
        /// Gets the String value associated to the specified key
        /// </summary>
        /// <param name="key">The key whose value to get</param>
        /// <returns>The String value associated to the specified key, or null</returns>
        public String this[String key]
        {
            get
            {
                // Keys match case-insensitively through culture-sensitive ToUpper. A null key
                // throws, the first match wins, and an absent key throws Exception.
                key = key.ToUpper();
                for (int i = 0; i < _arraylist.Count; i++)
                {
                    if (((Data)_arraylist[i]).Key.ToUpper() == key)
                    {
                        return ((Data)_arraylist[i]).Value;
                    }
                }
                throw new Exception(key + " isn't a valid key");
            }
            set
            {
                // Only the first matching entry is updated and no entry is ever created; new keys
                // need Add.
                key = key.ToUpper();
                for (int i = 0; i < _arraylist.Count; i++)
                {
                    if (((Data)_arraylist[i]).Key.ToUpper() == key)
                    {
                        ((Data)_arraylist[i]).Value = value;
                        return;
                    }
                }
                throw new Exception(key +" isn't a valid key");
            }
        }

        #endregion Indexers

        #region PublicMethods

        /// <summary>
        /// Adds an element with the provided key and value to the ParameterList
        /// </summary>
        /// <param name="key">The key of the element to add</param>
        /// <param name="value">The String value of the element to add. The value can be null</param>
        public void Add(String key, String value)
        {
            // Adding "a" then "A" keeps both entries: the indexer sees only the first, while
            // Remove drops both.
            Data data = new Data();
            data.Key = key;
            data.Value = value;
            _arraylist.Add(data);
        }

        /// <summary>
        /// Removes all keys and values of the ParameterList
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Removes the pair key/value of the specified key from the ParameterList
        /// </summary>
        /// <param name="key">Key of the pair key/value to remove from the ParameterList</param>
        public void Remove(String key)
        {
            key = key.ToUpper();
            for (int i = 0; i < _arraylist.Count; i++)
            {
                if (((Data)_arraylist[i]).Key.ToUpper() == key)
                {
                    // Stepping i back rechecks the element that shifted into this slot, so every
                    // match is removed.
                    _arraylist.Remove(_arraylist[i--]);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the ParameterList contains the specified key
        /// </summary>
        /// <param name="key">The key to locate in the ParameterList</param>
        /// <returns>true if the ParameterList contains en element with the specified key; otherwise, false</returns>
        public Boolean Contains(String key)
        {
            key = key.ToUpper();
            for (int i = 0; i < _arraylist.Count; i++)
            {
                if (((Data)_arraylist[i]).Key.ToUpper() == key)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets an collection containing the keys in the ParameterList
        /// </summary>
        /// <returns>An StringList containing the keys of the ParameterList</returns>
        public IStringList Keys()
        {
            StringList list = new StringList();
            for (int i = 0; i < _arraylist.Count; i++)
            {
                // Keys come back with their original casing and duplicates included.
                list.Add(((Data)_arraylist[i]).Key);
            }
            return list;
        }

        /// <summary>
        /// Gets the key and associated value corresponding to the specified index
        /// </summary>
        /// <param name="index">The zero-based index of the key whose key and value you want to get </param>
        /// <param name="key">The key getting on  the index parameter</param>
        /// <param name="value">The value getting on  the index parameter</param>
        public void Key(int index, out String key, out String value)
        {
            key = ((Data)_arraylist[index]).Key;
            value = ((Data)_arraylist[index]).Value;
        }

        /// <summary>
        /// Gets the number of key/value pairs contained in the ParameterList
        /// </summary>
        public Int32 Count
        {
            get
            {
                return _arraylist.Count;
            }
        }

        #endregion PublicMethods

        #region PrivateMethods

        /// <summary>
        /// Deep copy this objet to a new object
        /// </summary>
        /// <returns>The new object, which is a copy of this instance</returns>
        public IParameterList CopyTo()
        {
            // New Data entries are created, so changing a value in either list later does not
            // affect the other.
            ParameterList copyList = new ParameterList();
            for (int i = 0; i < _arraylist.Count; i++)
            {
                copyList.Add(((Data)_arraylist[i]).Key, ((Data)_arraylist[i]).Value);
            }

            return copyList;
        }

        /// <summary>
        /// Returns a string that represents the ParameterList
        /// </summary>
        /// <returns>The string that represents the ParameterList</returns>
        public override String ToString()
        {
            String str = String.Empty;
            for (int i = 0; i < _arraylist.Count; i++)
            {
                // Entries a=1 and b=2 give "a = 1, b = 2, " with a trailing separator; an empty
                // list gives an empty string.
                str += ((Data)_arraylist[i]).Key + " = " + ((Data)_arraylist[i]).Value + ", ";
            }
            return str;
        }

        #endregion PrivateMethods

        /// <summary>
        /// This class contains a key and its value. Both key and value representing by string
        /// </summary>
        private class Data
        {
            public String Key;
            public String Value;
        }
    }
}
