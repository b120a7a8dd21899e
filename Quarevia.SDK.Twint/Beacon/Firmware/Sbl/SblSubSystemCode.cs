/*
 * Subsystem byte at index 2 of frames; Create rejects any other value.
 */
namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    public enum SblSubSystemCode : byte
    {
        BootLoader = 0x4D,
    }
}
