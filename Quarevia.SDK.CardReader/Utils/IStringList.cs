namespace Quarevia.SDK.CardReader.Utils {

    /// <summary>
    ///  Represents a list of string.
    /// </summary>
    public interface IStringList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        string this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a value to the list.
        /// </summary>
        void Add(string value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(string value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
}
