/*
 * Command codes written into byte 3 of each outgoing bootloader frame.
 */
namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    public enum SblCommandCode : byte
    {
        Write = 0x01,
        Read = 0x02, 
        Enable = 0x03, 
        Handshake = 0x04,   
    }
}
