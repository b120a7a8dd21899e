/*
 * Result codes for the Envelope command, each with Description text readable through
 * System.ComponentModel. CommunicationLost uses the same 0x40 as the other status enums.
 */
using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    public enum StatusEnvelope
    {
        [Description("Wrong Envelope")]
        Ok = 0x00,
        [Description("Response length error")]
        RespLengthError = 0x01,
        [Description("Envelope not supported")]
        NotSupported = 0x02,
        [Description("Communication error")]
        CommunicationLost = 0x40
    }
}
