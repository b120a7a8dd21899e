namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// List of MediaTypeStructure
    /// </summary>
    public interface IMediaTypeStructureList
    {
        /// <summary>
        /// Indexor for the list of MediaTypeStructure
        /// </summary>
        /// <param name="index">Index of the MediaTypeStructure</param>
        /// <returns>MediaTypeStructure</returns>
        IMediaTypeStructure this[int index] { get; set; }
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
        void Add(IMediaTypeStructure value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(IMediaTypeStructure value);
    }
}
