/*
 * Describes one type of media data by its name, its length and a parameter list.
 */
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.Utils;

namespace Quarevia.SDK.CardReader.Commons.MediaData
{
    public class MediaTypeData : IMediaTypeData
    {
        public MediaTypeData(string name, int length,IParameterList parameters)
        {
            Name = name;
            Length = length;
            // A null parameter list is replaced by an empty ParameterList, so Parameters starts
            // out non-null.
            Parameters = parameters ?? new ParameterList();
        }

        public string Name { get; set; }

        public int Length { get; set; }

        public IParameterList Parameters { get; set; }
    }
}
