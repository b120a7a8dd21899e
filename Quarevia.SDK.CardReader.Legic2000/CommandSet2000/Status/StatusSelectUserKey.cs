using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// WrongCommand keeps the StatusGeneral value 0x23. InvalidUserKey is 0x01 here but 0x03 in
    /// StatusAddSegment.
    /// </summary>
    public enum StatusSelectUserKey
    {
        /// <summary>
        ///  Key valid
        /// </summary>
        [Description("Key valid")]
        Ok = 0x00,
        /// <summary>
        ///  The key does not match the used key id
        /// </summary>
        [Description("The key does not match the used key id")]
        InvalidUserKey = 0x01,
        /// <summary>
        ///  The command is not a Select User Key command
        /// </summary>
        [Description("The command is not a Select User Key command")]
        WrongCommand = 0x23
    }
}
