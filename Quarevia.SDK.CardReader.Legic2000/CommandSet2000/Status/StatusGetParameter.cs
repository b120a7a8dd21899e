/*
 * Result codes for reading a parameter, each with a Description attribute. Ok is 0 and the
 * failures run from 1 to 3.
 */
using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    public enum StatusGetParameter
    {
        [Description("Object found")]
        Ok = 0x00,
        [Description("Invalid index")]
        InvalidIndex = 0x01,
        [Description("Invalid object")]
        InvalidObject = 0x02,
        [Description("ObjCannotBeRead")]
        ObjectCannotBeRead = 0x03
    }
}
