using System.Collections.Generic;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.Utils
{
    /// <summary>
    /// List of Objects
    /// </summary>
    public class ObjectList : IObjectList
    {
        /// <summary>
        /// List of objects
        /// </summary>
        private readonly List<object> _arraylist = new List<object>();
        /// <summary>
        /// Get object At specific index
        /// </summary>
        public object this[int index] 
        {
            get 
            {
                // An index outside 0..Count-1 throws ArgumentOutOfRangeException from
                // List<object>.
                return _arraylist[index];
            }
            set 
            {
                _arraylist[index] = value;
            }
        }
        /// <summary>
        /// Number of object
        /// </summary>
        public int Count 
        {
            get 
            {
                return _arraylist.Count;
            }
        }


        /// <summary>
        /// Add a object in list
        /// </summary>
        /// <param name="value">object to add</param>
        public void Add(object value) 
        {
            // Null values and duplicates are both accepted.
            _arraylist.Add(value);
        }

        /// <summary>
        /// Remove all objects
        /// </summary>
        public void Clear() 
        {
            _arraylist.Clear();
        }

        /// <summary>
        /// Remove a object in list
        /// </summary>
        /// <param name="value">object to remove</param>
        public void Remove(object value) 
        {
            // Only the first element equal by Equals is removed, and a value that is not present
            // is ignored.
            _arraylist.Remove(value);
        }
    }
}
