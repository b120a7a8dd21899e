namespace Quarevia.SDK.CardReader.Commons.Structure.Parser
{
    /// <summary>
    /// Single-method contract where callers handle the documented ArgumentException for structures
    /// that fail to parse.
    /// </summary>
    public interface ITxpDataSegmentListParser
    {
        /// <summary>
        /// Parse the given structure
        /// </summary>
        /// <param name="structure">The structure, as byte array.</param>
        /// <exception cref="System.ArgumentException">If the given structure is invalid.</exception>
        TxpDataSegmentList Parse(byte[] structure);
    }
}
