/*
 * Result codes for a transponder-information query. CommunicationLost, AccessDenied and
 * WrongSegmentType reuse 0x40, 0x60 and 0x68, the values StatusGeneral gives CommunicationLost,
 * AccessDenied and WrongMediumSType.
 */
using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    public enum StatusGetTxpInfo
    {
        [Description("Information found")]
        Ok = 0x00,
        [Description("SFct not found")]
        SFctNotFound = 0x01,
        [Description("Communication failed")]
        CommunicationLost = 0x40,
        [Description("Access denied")]
        AccessDenied = 0x60,
        [Description("Wrong segment type")]
        WrongSegmentType = 0x68
    }
}
