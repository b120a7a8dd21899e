/*
 * Public holder for a reader model name and its picture bytes, with a one-line text summary.
 */
namespace Quarevia.SDK.CardReader.Manager.ReaderData
{
    public class ManagerReaderSdkInformation
    {
        public string Model { get; set; }
        public byte[] Picture { get; set; }

        public override string ToString()
        {
            // A null Picture is reported as 0 bytes, the same as an empty array; Model "M" with
            // 2048 bytes gives "[ Card reader SDK information:  Model = M, Picture = 2048 bytes
            // ]".
            int pictureLength = 0;

            if (Picture != null)
            {
                pictureLength = Picture.Length;
            }

            return "[ Card reader SDK information:  Model = " + Model +
                ", Picture = " + pictureLength + " bytes ]";
        }
    }
}
