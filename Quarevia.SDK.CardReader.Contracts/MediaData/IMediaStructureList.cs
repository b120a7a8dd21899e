namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// List of MediaStructure
    /// </summary>
    public interface IMediaStructureList
    {
        /// <summary>
        /// Indexor for the list of MediaStructure
        /// </summary>
        /// <param name="index">Index of the MediaStructure</param>
        /// <returns>MediaStructure</returns>
        IMediaStructure this[int index] { get; set; }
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
        void Add(IMediaStructure value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(IMediaStructure value);
    }
}
