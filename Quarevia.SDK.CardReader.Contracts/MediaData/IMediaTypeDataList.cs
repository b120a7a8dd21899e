namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// List of MediaTypedata
    /// </summary>
    public interface IMediaTypeDataList
    {
        /// <summary>
        /// Indexor for the list of MediaTypedata
        /// </summary>
        /// <param name="index">Index of the MediaTypedata</param>
        /// <returns>MediaTypedata</returns>
        IMediaTypeData this[int index] { get; set; }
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
        void Add(IMediaTypeData value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(IMediaTypeData value);
    }
}
