using System;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.Utils
{
    /// <summary>
    /// This class inherits from the IStringList interface
    /// It represents a simple ordered collection of String objects
    /// </summary>
    internal class StringList : IStringList
    {
        #region Members

        /// <summary>
        /// Only strings enter the underlying list, through Add and the indexer, so the cast in the
        /// getter always succeeds.
        /// </summary>
        private readonly IObjectList _arraylist = new ObjectList();

        #endregion Members

        #region Properties

        /// <summary>
        /// Gets the String at the specified index
        /// </summary>
        /// <param name="index">index of the element to get</param>
        /// <returns>The element at the index referenced in parameter</returns>
        public String this[int index]
        {
            get { return (String)_arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        /// <summary>
        /// Gets the number of elements contained in the StringList
        /// </summary>
        public int Count
        {
            get { return _arraylist.Count; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Add a String to the StringList
        /// </summary>
        /// <param name="value">The element to be added</param>
        public void Add(String value)
        {
            _arraylist.Add(value);
        }

        /// <summary>
        /// Removes all elements from the StringList
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Removes an element from the StringList
        /// </summary>
        /// <param name="value">Specifies the String to remove from the StringList</param>
        public void Remove(string value)
        {
            // Strings compare by content, so this removes the first entry with the same
            // characters, not necessarily the same instance. Nothing happens if none matches.
            _arraylist.Remove(value);
        }

        /// <summary>
        /// Returns a string that represents the StringList
        /// </summary>
        /// <returns>The string that represents the StringList</returns>
        public override String ToString()
        {
            String str = "[ ";
            for (int i = 0; i < _arraylist.Count; i++)
            {
                // Every entry is followed by ", ", including the last: entries "a" and "b" give "[
                // a, b, ]", and an empty list gives "[ ]". A null entry prints as empty.
                str += this[i] + ", ";
            }
            return str + "]";
        }

        #endregion Methods
    }
}
