/*
 * Status value read from data[0] of a reply payload.
 */
namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    public enum SblStatusCode : byte
    {
        Success = 0x00,
    }
}
