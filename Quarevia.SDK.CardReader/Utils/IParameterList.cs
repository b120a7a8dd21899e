namespace Quarevia.SDK.CardReader.Utils {
    /// <summary>
    ///  Represents a parameter.
    /// </summary>
    public interface IParameter {
        /// <summary>
        ///  Gets or sets the parameter key.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        ///  Gets or sets the parameter value.
        /// </summary>
        string Value { get; set; }
    }

    /// <summary>
    ///  Represents a list of parameters.
    /// </summary>
    public interface IParameterList {
        /// <summary>
        ///  Adds a key/value pairs to a list.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add.</param>
        void Add(string key, string value);

        /// <summary>
        ///  Gets the number of key/value pairs contained.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Gets or sets the value associated with the specified key. 
        /// </summary>
        string this[string key] { get; set; }

        /// <summary>
        ///  Removes all keys and values from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes the element with the specified key from the list.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        void Remove(string key);

        /// <summary>
        ///  Determines whether the list contains the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the list.</param>
        bool Contains(string key);

        /// <summary>
        ///  Gets a list containing the keys.
        /// </summary>
        IStringList Keys();

        /// <summary>
        ///  Gets the key/parameter at the specified index.
        /// </summary>
        void Key(int index, out string key, out string value);

        /// <summary>
        ///  Returns a copy of the current object.
        /// </summary>
        IParameterList CopyTo();

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
}
