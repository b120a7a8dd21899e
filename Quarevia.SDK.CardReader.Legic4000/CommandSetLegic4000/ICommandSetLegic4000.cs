/*
 * Declares the Legic 4000 reader command set. Init receives the device access; Open and Close
 * follow. The remaining members cover transponder search and selection, segment search, add and
 * remove, raw read and write, envelope pass-through, MIFARE block access and authentication, and
 * reader version queries. Init, Open and Close return nothing and SearchTxp2 returns an object
 * list. Every other command returns a bool for success and hands its results back through out or
 * ref parameters.
 */
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.CardReader.Commons.Structure.Parser;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Parameter;
using Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000.Status;
using Quarevia.SDK.CardReader.Contracts.Utils;
using Quarevia.SDK.Contracts.Access.DeviceAccess;

namespace Quarevia.SDK.CardReader.Legic4000.CommandSetLegic4000
{
    public interface ICommandSetLegic4000
    {
        void Init( IDeviceAccess readerAccess );
        void Open( );
        void Close( );
        bool ApplState( SubCmd subCmd, out ApplState applState);
        IObjectList SearchTxp2( RfStd rfStd );
        bool SelectTxp( RfStd rfStd, byte index, SelectTxpMode mode,TxpSpeed speed, out TxpType txpType );
        /// <summary>
        /// numSegment, segmentType and stamp are ref, so they can both supply values to the command
        /// and come back overwritten by it.
        /// </summary>
        bool SearchSegment( ref byte numSegment, ref SegType segmentType, ref byte[] stamp, out byte functionLevel, out int dataLength, out AmpType typeOfMaster );
        bool SearchSegment( byte[] stamp );
        bool Read( int address, int length, out byte[] data );
        bool Write( int address, byte[] data );
        bool Envelope( byte[] dataToSend, out byte[] dataReceived );
        bool GetIdbVersions( out ReaderType readerType, out byte[] firmwareVersion );
        bool GetIdbActivationByte( out bool mifareSupport );
        bool Mifare( MifareCmd cmd, byte blockId, ref byte[] data );
        bool AuthenticateTxpMifareClassic( byte blockId, MifareClassicKeyType keyType, byte[] key );
        /// <summary>
        /// The prime flag selects how the segment is added, and the number given to the new segment
        /// is returned through numSegment.
        /// </summary>
        bool AddSegment( TxpDataSegment dataSegment, bool prime,out int numSegment );
        bool RemoveSegment( byte numSegment );
        /// <summary>
        /// Overload that removes a segment by its stamp instead of by its number.
        /// </summary>
        bool RemoveSegment( byte[] stamp );
        bool SetMasterDataTimeout( byte timeout );
        bool AddMasterData( );
        bool GetInfo( InfoParameter info, byte segmentNumber,out InfoTag infoTag );
    }
}
