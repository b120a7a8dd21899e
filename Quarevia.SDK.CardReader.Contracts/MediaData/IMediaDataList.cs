namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// List of MediaData
    /// </summary>
    public interface IMediaDataList
    {
        /// <summary>
        /// Indexor for the list of MediaData
        /// </summary>
        /// <param name="index">Index of the MediaData</param>
        /// <returns>MediaData</returns>
        IMediaData this[int index] { get; set; }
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
        void Add(IMediaData value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(IMediaData value);
    }
}
