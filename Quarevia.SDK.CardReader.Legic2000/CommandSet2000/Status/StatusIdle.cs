/*
 * Status for the Idle command, which defines only Ok, with the value 0.
 */
using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    public enum StatusIdle
    {
        [Description("")]
        Ok = 0x00
    }
}
