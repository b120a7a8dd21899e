using System;

using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.MediaInformation {

    /// <summary>
    ///  Specifies the available action on request.
    /// </summary>
    public enum MediaInformationAction {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 names no member. A request whose Action is
        /// never set holds that unnamed value.
        /// </summary>
        StructureList = 1,
        StructureSettings = 2,
        FileSettings = 3
    }

    /// <summary>
    ///  Represents a media information request for a current card detected.
    /// </summary>
    public interface IMediaInformationRequest {

        /// <summary>
        ///  Gets or sets the information about the card medium.
        /// </summary>
        Quarevia.SDK.CardReader.MediaData.IMediaInformation MediaInformation { get; set; }

        /// <summary>
        ///  Gets or sets the <see cref="MediaInformationAction"/>.
        /// </summary>
        MediaInformationAction Action { get; set; }

        /// <summary>
        ///  Gets or sets the parameters.
        /// </summary>
        IParameterList Parameters { get; set; }
    }
}
