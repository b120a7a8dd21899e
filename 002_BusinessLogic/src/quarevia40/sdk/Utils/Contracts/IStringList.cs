using System;

namespace Quarevia.SDK.CardReader.Utils
{
    /// <summary>
    /// The IStringList interface represents a simple ordered collection of String objects
    /// </summary>
    public interface IStringList 
    {
        #region Properties

        /// <summary>
        /// Gets the number of elements contained in the IStringList
        /// </summary>
        Int32 Count { get; }

        /// <summary>
        /// Gets the element at the specified index
        /// </summary>
        /// <param name="index">index of the element to get</param>
        /// <returns>The element at the index referenced in parameter</returns>
        String this[Int32 index] { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds an String to the StringList
        /// </summary>
        /// <param name="value">New value to add at the end of the StringList</param>
        void Add(String value);

        /// <summary>
        /// Removes all elements from the StringList
        /// </summary>
        void Clear();

        /// <summary>
        /// Removes an String from the StringList
        /// </summary>
        /// <param name="value">Specifies the String to remove from the StringList</param>
        void Remove(String value);

        #endregion Methods
    }
}
