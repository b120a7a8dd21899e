namespace Quarevia.SDK.CardReader.Contracts.MediaData
{
    /// <summary>
    /// List of MediaConfiguration
    /// </summary>
    public interface IMediaConfigurationList
    {
        /// <summary>
        /// Indexor for the list of MediaConfiguration
        /// </summary>
        /// <param name="index">Index of the MediaConfiguration</param>
        /// <returns>MediaConfiguration</returns>
        IMediaConfiguration this[int index] { get; set; }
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
        void Add(IMediaConfiguration value);
        /// <summary>
        /// Clears this instance.
        /// </summary>
        void Clear();
        /// <summary>
        /// Removes the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        void Remove(IMediaConfiguration value);
    }
}
