namespace Quarevia.SDK.CardReader.Utils {
    /// <summary>
    ///  Represents a list of object.
    /// </summary>
    public interface IObjectList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        object this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a value to the list.
        /// </summary>
        void Add(object value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(object value);
    }
}
