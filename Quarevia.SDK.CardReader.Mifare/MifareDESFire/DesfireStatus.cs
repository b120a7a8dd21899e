/*
 * Names the status byte that leads each Desfire response returned through CommunicateWithMedia;
 * byte is the underlying type, so a received status byte casts straight to a member, and
 * OperationOk is zero.
 */
namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    /// <summary>
    /// Status byte of a Desfire response
    /// </summary>
    public enum DesfireStatus : byte
    {
        OperationOk = 0x00,
        NoChanges = 0x0C,
        OutOfEEprom = 0x0E,
        IllegalCommandCode = 0x1C,
        IntegrityError = 0x1E,
        NoSuchKey = 0x40,
        LengthError = 0x7E,
        PermissionDenied = 0x9D,
        ParameterError = 0x9E,
        ApplicationNotFound = 0xA0,
        AuthenticationError = 0xAE,
        AdditionalFrame = 0xAF,
        BoundaryError = 0xBE,
        DuplicateError = 0xDE,
        FileNotFound = 0xF0
    }
}
