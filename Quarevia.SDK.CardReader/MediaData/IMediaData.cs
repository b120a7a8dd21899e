using System;
using System.Linq;

using Quarevia.SDK.CardReader.FormatData;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaData {
    /// <summary>
    ///  Specifies the available actions on the media.
    /// </summary>
    public enum MediaAction {
        /// <summary>
        /// Read is 0 and therefore the default action of the type. Whatever the action, the outcome
        /// is reported in IMediaData.Status, with NoError on success. Format applies to converted
        /// values only and is ignored for binary data such as raw or block data.
        /// </summary>
        Read = 0,
        /// <summary>
        /// A write takes its payload from IMediaData.Value, which read operations do not need. A
        /// failed write leaves a status other than NoError, for example ExcessiveLength when the
        /// data is longer than the media type allows.
        /// </summary>
        Write = 1
    }

    /// <summary>
    ///  Specifies the status actions on the media.
    /// </summary>
    public enum MediaActionStatus {
        /// <summary>
        ///  Reading/Writing success.
        /// </summary>
        NoError = 0,

        /// <summary>
        ///  Important: Stop operation then retry the card and reader.
        /// </summary>
        CommunicationError = 1,

        /// <summary>
        /// Media card data not found. Specify MediaTypeName.
        /// </summary>
        MediaCardDataNotFound = 2,

        /// <summary>
        /// Security phase fail. Retry the authentication.
        /// </summary>
        SecurityError = 3,

        /// <summary>
        /// Reader configuration invalid. Please check the configuration.
        /// </summary>
        ConfigurationError = 4,

        /// <summary>
        /// Data exceeds the MediaTypeName length.
        /// </summary>
        ExcessiveLength = 5,

        /// <summary>
        /// Invalid data format. Please check the format conversion.
        /// </summary>
        DataFormatInvalid = 6
    }

    /// <summary>
    ///  Specifies the state of the contact card.
    /// </summary>
    public enum MediaState {
        /// <summary>
        /// NoMedia is 0, the default of the type, so a state that was never assigned reads as no
        /// card rather than a card present.
        /// </summary>
        NoMedia = 0,
        MediaPresent = 1
    }

    /// <summary>
    ///  Specifies the available action on the media structure.
    /// </summary>
    public enum MediaStructureAction {
        /// <summary>
        /// Used by IMediaStructure.Action. Add is 0 and therefore the default, so a structure whose
        /// action is never set holds Add, not Delete or Execute.
        /// </summary>
        Add = 0,
        /// <summary>
        /// For every action, the outcome of each structure is reported in IMediaStructure.Status,
        /// with NoError on success.
        /// </summary>
        Delete = 1,
        Execute = 2
    }

    #region Media Configurations...

    /// <summary>
    ///  Represents a media configuration.
    /// </summary>
    public interface IMediaConfiguration {
        /// <summary>
        ///  Gets or sets the unique Name of the media.
        /// </summary>
        /// <remarks>
        ///  Note that all Media names are predefined by the <see cref="ICardReader">CardReader</see>.
        /// </remarks>
        string MediaTypeName { get; set; }

        /// <summary>
        ///  Gets or sets the parameters.
        /// </summary>
        IParameterList Parameters { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();

        /// <summary>
        ///  Returns a copy of the current object.
        /// </summary>
        IMediaConfiguration CopyTo();
    }

    /// <summary>
    ///  Represents a list of medias configuration.
    /// </summary>
    public interface IMediaConfigurationList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        IMediaConfiguration this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a <see cref="IMediaConfiguration"/> to the list.
        /// </summary>
        void Add(IMediaConfiguration value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(IMediaConfiguration value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();

        /// <summary>
        ///  Returns a copy of the current object.
        /// </summary>
        IMediaConfigurationList CopyTo();
    }
    #endregion

    #region Data...

    /// <summary>
    ///  Represents an media data to read/write.
    /// </summary>
    public interface IMediaData {

        /// <summary>
        ///  Gets or sets the user defined name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///  Gets or sets the action.
        /// </summary>
        MediaAction Action { get; set; }

        /// <summary>
        ///  Gets or sets the format conversion of returned data or data read from application. Not used for binary (Raw data, Block data, etc.)
        /// </summary>
        IFormatData Format { get; set; }

        /// <summary>
        ///  Gets or sets the data for write operation.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        ///  Gets or sets a <see cref="MediaActionStatus"/> indicating if the data has been read or written successfully.
        /// </summary>
        MediaActionStatus Status { get; set; }

        /// <summary>
        ///  Gets or sets the list of medias type datas.
        /// </summary>
        IMediaTypeDataList MediaTypeDatas { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a list of medias data.
    /// </summary>
    public interface IMediaDataList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        IMediaData this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a <see cref="IMediaData"/> to the list.
        /// </summary>
        void Add(IMediaData value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(IMediaData value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
    #endregion

    #region Information...

    /// <summary>
    ///  Represents a media information for a card detected.
    /// </summary>
    public interface IMediaInformation {
        /// <summary>
        ///  Gets or sets the Uid contactless.
        /// </summary>
        string Uid { get; set; }

        /// <summary>
        ///  Gets or sets the media technology of the card medium.
        /// </summary>
        string MediaTechnology { get; set; }

        /// <summary>
        ///  Gets or sets a value indicating whether a security phase is necessary (authentication).
        /// </summary>
        bool Authenticate { get; set; }

        /// <summary>
        ///  Gets or sets the additional information of a card medium.
        /// </summary>
        IParameterList Parameters { get; set; }

        /// <summary>
        ///  Gets or sets the user defined media configurations of the card medium.
        /// </summary>
        IMediaConfigurationList MediaConfigurations { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
    #endregion

    #region Structures...

    /// <summary>
    ///  Represents a media structure to add delete or execute.
    /// </summary>
    public interface IMediaStructure {

        /// <summary>
        ///  Gets or sets the user defined name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        ///  Gets or sets the action.
        /// </summary>
        MediaStructureAction Action { get; set; }

        /// <summary>
        ///  Gets or sets a <see cref="MediaActionStatus"/> indicating if the structure has been managed successfully.
        /// </summary>
        MediaActionStatus Status { get; set; }

        /// <summary>
        ///  Gets or sets the list of medias type structures.
        /// </summary>
        IMediaTypeStructureList MediaTypeStructures { get; set; }

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }

    /// <summary>
    ///  Represents a list of medias structure.
    /// </summary>
    public interface IMediaStructureList {

        /// <summary>
        ///  Gets or sets the element at index.
        /// </summary>
        IMediaStructure this[int index] { get; set; }

        /// <summary>
        ///  Gets the number of element in the list.
        /// </summary>
        int Count { get; }

        /// <summary>
        ///  Adds a <see cref="IMediaStructure"/> to the list.
        /// </summary>
        void Add(IMediaStructure value);

        /// <summary>
        ///  Removes all elements from the list.
        /// </summary>
        void Clear();

        /// <summary>
        ///  Removes a value from the list.
        /// </summary>
        void Remove(IMediaStructure value);

        /// <summary>
        ///  Returns a <see cref="string"/> that represents the object.
        /// </summary>
        string ToString();
    }
    #endregion
}
