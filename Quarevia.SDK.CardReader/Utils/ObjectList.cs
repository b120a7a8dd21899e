using System;
using System.Collections.Generic;

namespace Quarevia.SDK.CardReader.Utils
{
    /// <summary>
    /// Thin wrapper over List&lt;Object&gt;: it keeps insertion order and accepts null and
    /// duplicate entries.
    /// </summary>
    internal class ObjectList : IObjectList
    {
        #region Members

        private readonly List<Object> _arraylist = new List<Object>();

        #endregion Members

        #region Properties

        /// <summary>
        /// Gets the object at the specified index
        /// </summary>
        /// <param name="index">index of the object to get</param>
        /// <returns>The object at the index referenced in parameter</returns>
        public Object this[int index]
        {
            // The index must be in 0..Count-1, otherwise List<Object> throws
            // ArgumentOutOfRangeException; the setter replaces an element and cannot append.
            get { return _arraylist[index]; }
            set { _arraylist[index] = value; }
        }

        /// <summary>
        /// Gets the number of objects in the objectlist
        /// </summary>
        public int Count
        {
            get { return _arraylist.Count; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Add a new Object to the ObjectList
        /// </summary>
        /// <param name="value">New value to add at the end of the ObjectList</param>
        public void Add(Object value)
        {
            _arraylist.Add(value);
        }

        /// <summary>
        /// Removes all objects from the ObjectList
        /// </summary>
        public void Clear()
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Removes an Object from the ObjectList
        /// </summary>
        /// <param name="value">Specifies the object to remove from the ObjectList</param>
        public void Remove(Object value)
        {
            // Removes only the first element equal to value, using the element's Equals, and does
            // nothing if none matches.
            _arraylist.Remove(value);
        }

        #endregion Methods
    }
}
