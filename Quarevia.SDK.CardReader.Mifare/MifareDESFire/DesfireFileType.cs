namespace Quarevia.SDK.CardReader.Mifare.MifareDESFire
{
    /// <summary>
    /// Type of a Desfire file
    /// </summary>
    public enum DesfireFileType : byte
    {
        /// <summary>
        /// Values are explicit, so the numbering stays fixed when members are reordered.
        /// </summary>
        StandardDataFile = 0x00,
        BackupDataFile = 0x01,
        ValueFileWithBackup = 0x02,
        LinearRecordFileWithBackup = 0x03,
        CyclicRecordFileWithBackup = 0x04
    }
}
