namespace Quarevia.SDK.CardReader.Contracts.Utils
{
    /// <summary>
    /// List of String
    /// </summary>
    public interface IStringList
    {

        /// <summary>
        /// Indexor for the list of string
        /// </summary>
        /// <param name="index">Index of the string</param>
        /// <returns>string</returns>
        string this[int index] { get; set; }
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        int Count { get; }

        /// <summary>
        /// Adds the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Add(string value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(string value);
        /// <summary>
        /// Determines whether [contains] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        bool Contains(string value);
    }
}
