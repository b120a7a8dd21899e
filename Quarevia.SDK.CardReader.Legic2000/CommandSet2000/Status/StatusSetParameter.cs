/*
 * Result codes for setting a parameter, each with Description text. Here 1 is OkAfterReset, so the
 * index and object errors sit at 2 and 3 instead of 1 and 2 as in StatusGetParameter. Because of
 * that shift, the two enums cannot be converted into each other by numeric value.
 */
using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// StatusSetParameter
    /// </summary>
    public enum StatusSetParameter
    {
        [Description("Parameter Ok")]
        Ok = 0x00,
        [Description("Parameter Ok, but reset required")]
        OkAfterReset = 0x01,
        [Description("Invalid index")]
        InvalidIndex = 0x02,
        [Description("Invalid object")]
        InvalidObject = 0x03,
        [Description("Defective object")]
        DefectiveObject = 0x04,
        [Description("Object can’t be write.")]
        ObjectCannotBeWritten = 0x05,
        [Description("Invalid position")]
        InvalidPosition = 0x06
    }
}
