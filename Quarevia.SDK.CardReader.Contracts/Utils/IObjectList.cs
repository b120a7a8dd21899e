namespace Quarevia.SDK.CardReader.Contracts.Utils
{
    /// <summary>
    /// List of Object
    /// </summary>
    public interface IObjectList
    {
        /// <summary>
        /// Indexor for the list of Object
        /// </summary>
        /// <param name="index">Index of the Object</param>
        /// <returns></returns>
        object this[int index] { get; set; }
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
        void Add(object value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(object value);
    }
}
