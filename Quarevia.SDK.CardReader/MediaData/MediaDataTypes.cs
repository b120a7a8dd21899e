using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData {
    #region MediaTypeData...

    /// <summary>
    ///  Represents a media type data.
    /// </summary>
    public interface IMediaTypeData {

        /// <summary>
        ///  Gets or sets the name of the data type.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///  Gets or sets the number of bytes to read/write. 
        /// </summary>
        /// <remarks>
        ///  Maximum length depends of the PageSize specified in bytes of the card.
        /// </remarks>
        int Length { get; set; }

        /// <summary>
        ///  Gets or sets the parameters data.
        /// </summary>
        IParameterList Parameters { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a list of <see cref="IMediaTypeData"/>.
    /// </summary>
    public interface IMediaTypeDataList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        IMediaTypeData this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a <see cref="IMediaTypeData"/> to the list.
        /// </summary>
        void Add(IMediaTypeData value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(IMediaTypeData value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
    #endregion

    #region MediaTypeStructures...

    /// <summary>
    ///  Represents a media type structure.
    /// </summary>
    public interface IMediaTypeStructure {

        /// <summary>
        ///  Gets or sets the name to give to the created structure.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///  Gets or sets raw data to write to the structure.
        /// </summary>
        byte[] StructureData { get; set; }

        /// <summary>
        ///  Gets or sets the parameters.
        /// </summary>
        IParameterList Parameters { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a list of <see cref="IMediaTypeStructure"/>.
    /// </summary>
    public interface IMediaTypeStructureList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        IMediaTypeStructure this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a <see cref="IMediaTypeStructure"/> to the list.
        /// </summary>
        void Add(IMediaTypeStructure value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(IMediaTypeStructure value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
    #endregion
}
