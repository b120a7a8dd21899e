/*
 * Reply codes read from byte 3 of a bootloader reply frame.
 */
namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    public enum SblResponseCode : byte
    {
        WriteConfirm = 0x81,
        ReadConfirm = 0x82,
        EnableConfirm = 0x83,
        HandshakeConfirm = 0x84,   
    }
}
