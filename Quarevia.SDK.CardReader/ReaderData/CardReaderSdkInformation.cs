namespace Quarevia.SDK.CardReader.ReaderData
{
    /// <summary>
    /// This class contains informations about the SDK card reader picture and model.
    /// This class inherits from the ICardReaderSdkInformation interface
    /// </summary>
    internal class CardReaderSdkInformation : ICardReaderSdkInformation
    {
        #region ICardReaderSdkInformation Members

        /// <summary>
        /// Gets or sets the model of the SDK card reader. 
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets or sets the picture of the SDK card reader.
        /// </summary>
        public byte[] Picture { get; set; }
        #endregion ICardReaderSdkInformation Members

        #region PublicMethods

        /// <summary>
        /// Returns a string that represents the CardReaderSdkInformation
        /// </summary>
        /// <returns>The string that represents the CardReaderSdkInformation</returns>
        public override string ToString()
        {
            // Only the picture size is printed, not its bytes; a null picture and an empty one
            // both print as 0 bytes.
            int sizePicture = 0;
            if (Picture != null)
            {
                sizePicture = Picture.Length;
            }
            return "[ Card reader SDK information:  Model = " + Model + ", Picture = " + sizePicture + " bytes ]";
        }

        #endregion PublicMethods

    }
}
