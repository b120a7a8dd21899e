/*
 * Declares the low-level command set for a Legic 2000 reader reached through an IDeviceAccess
 * passed to Init. It covers opening and closing, searching for and selecting transponders, looking
 * up segments, reading and writing memory, and pass-through envelopes. It also covers Mifare block
 * access, user keys, and adding or deleting segments and master data. Most operations return bool
 * and hand their data back through out or ref parameters, so callers must check the result before
 * using those outputs.
 */
using  Quarevia.SDK.CardReader.Contracts.Utils;
using  Quarevia.SDK.CardReader.Legic2000.CommandSet2000.Parameter;
using Quarevia.SDK.CardReader.Commons.Structure;
using Quarevia.SDK.Contracts.Access.DeviceAccess;

namespace Quarevia.SDK.CardReader.Legic2000.CommandSet2000
{
    
    public interface ICommandSet2000
    {
        
        void Init(IDeviceAccess readerAccess);
        
        void Open();
        
        void Close();

        
        IObjectList SearchTxp();

        
        IObjectList SearchTxpExt();

        
        bool SelectTxp(TxpData txpToSelect, SelectTxpMode mode);
        
        bool SelectTxp(TxpData txpToSelect, SelectTxpMode mode, byte keyId, byte blockId);

        
        int GetStatus();

        
        void Idle(bool power);

        
        bool SearchSegment( byte[] searchStamp);
        
        bool SearchSegment( byte[] searchStamp, byte startSegment, out bool readDisabled );

        
        bool Read( int address, int length, out byte[] data );

        
        bool Write( int address, byte[] data );

        
        bool Envelope( byte[] dataToSend, out byte[] dataReceived );

        
        byte[] GetSoftwareVersion();

        
        bool GetUid(bool checksum, out byte[] uid, out TxpRfidStd rfidStd);

        
        /// <summary>
        /// The ref buffer lets one parameter carry data both in and out, and cmd chooses Read or
        /// Write.
        /// </summary>
        bool Mifare(MifareCmd cmd, byte blockId, ref byte[] data);

        
        bool SetParameterUserKey(int keyId, bool permanent, TxpKeyType keyType, byte[] key);

        
        bool SelectUserKey(int keyId);

        
        bool AddSegment( TxpDataSegment dataSegment, out int numSegment );

        
        bool DeleteSegment(byte[] stamp);

        
        bool AddMasterData(out byte recordId);

        
        bool GetSegmentInfoExtended(out SegInfoExt segInfoExt);
    }
}
