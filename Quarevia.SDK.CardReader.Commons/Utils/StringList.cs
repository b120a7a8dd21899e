using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.Utils
{
    /// <summary>
    /// List of strings
    /// </summary>
    public class StringList : IStringList
    {
        /// <summary>
        /// List of objects
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        /// <summary>
        /// Get string At specific index
        /// </summary>
        public string this[int index] 
        {
            get 
            {
                // The cast cannot fail because Add and the setter take only strings; a null entry
                // reads back as null.
                return (string)_arraylist[index];
            }
            set 
            {
                _arraylist[index] = value;
            }
        }
        /// <summary>
        /// Number of strings
        /// </summary>
        public int Count 
        {
            get 
            {
                return _arraylist.Count;
            }
        }


        /// <summary>
        /// Add a string in list
        /// </summary>
        /// <param name="value">string to add</param>
        public void Add(string value) 
        {
            _arraylist.Add(value);
        }

        /// <summary>
        /// Remove all strings
        /// </summary>
        public void Clear() 
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove a string in list
        /// </summary>
        /// <param name="value">string to remove</param>
        public void Remove(string value) 
        {
            _arraylist.Remove(value);
        }

        /// <summary>
        /// True if contain the string
        /// </summary>
        /// <param name="value">string to find</param>
        /// <returns>True if contain the string</returns>
        public bool Contains(string value)
        {
            for (var i = 0; i < _arraylist.Count; i++)
            {
                // String == compares by value, ordinal and case-sensitive, so "abc" does not match
                // "ABC". A null value matches a null entry.
                if ((string) _arraylist[i] == value)
                    return true;
            }
            // An empty list always returns false.
            return false;
        }
    }
}
