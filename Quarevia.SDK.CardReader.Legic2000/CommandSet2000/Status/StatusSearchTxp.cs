using System.ComponentModel;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Status
{
    /// <summary>
    /// Collision, 0x01, means several transponders are in the field. No other nonzero value is
    /// named.
    /// </summary>
    public enum StatusSearchTxp
    {
        /// <summary>
        ///  One transponder found
        /// </summary>
        [Description("One transponder found")]
        Ok = 0x00,
        /// <summary>
        ///  More than a transponder is in the Antenna field 
        /// </summary>
        [Description("More than a transponder is in the Antenna field")]
        Collision = 0x01
    }
}
