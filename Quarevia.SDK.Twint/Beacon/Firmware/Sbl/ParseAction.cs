/*
 * Reads one bootloader reply frame from a device port and turns it into a typed SblResponse.
 * Execute gathers incoming chunks until ValidateResponse sees a complete frame or the port goes
 * quiet. It then finds the 0xFE prefix, checks the XOR checksum and passes the subsystem, response
 * code and payload to Create, which picks the response subclass. The port's read timeout is
 * changed while reading and restored on every exit path, so callers such as the handshake and
 * upload loops keep their own timeout.
 */
namespace Quarevia.SDK.Twint.Beacon.Firmware.Sbl
{
    using System;
    using System.IO;
    using System.Linq;

    using Quarevia.SDK.Contracts.Access.DeviceAccess;

    /// <summary>
    ///     The parse action used to handle responses from Superbeacon.
    /// </summary>
    public class ParseAction
    {
        /// <summary>
        ///     Runs the specified beacon device access ang gets response about last operation.
        /// </summary>
        /// <param name="port">
        ///     The beacon device access.
        /// </param>
        /// <returns>
        ///     The <see cref="SblResponse"/>.
        /// </returns>
        public SblResponse Execute(IDeviceAccess port)
        {
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            var defaultTimeout = port.ReadTimeout;

            try
            {
                // The first read may wait up to 1000 ms for the device to start answering.
                port.ReadTimeout = 1000;

                byte[] buffer = new byte[100];
                int byteRead = 0;
                bool isValid;

                // Chunks are appended at byteRead. A frame whose payload length is N takes N + 5
                // bytes, so a one-byte status payload gives a 6-byte frame.
                while (true)
                {
                    byte[] readByteBuffer;
                    try
                    {
                        readByteBuffer = port.ReadData();
                    }
                    catch (Exception)
                    {
                        // Si aucun retour de port au rebut on essais la suite...
                        readByteBuffer = new byte[0];
                    }

                    readByteBuffer.CopyTo(buffer, byteRead);
                    byteRead += readByteBuffer.Length;

                    // After the first chunk the timeout drops to 5 ms, so once bytes stop arriving
                    // the next read returns empty quickly and the loop ends.
                    port.ReadTimeout = 5;

                    isValid = ValidateResponse(buffer, byteRead);
                    // An empty read ends the loop even when the frame is still incomplete, and so
                    // does a read error, since it was turned into an empty chunk above.
                    if (readByteBuffer.Length == 0 || isValid)
                    {
                        break;
                    }
                }

                if (!isValid)
                {
                    throw new InvalidDataException("No valid data");
                }

                // Find the prefix
                int pos = Array.FindIndex(buffer, 0, (byte d) => d == SblResponse.ResponsePrefix);

                // Cut data starting at the prefix
                var data = new byte[byteRead - pos];
                // Bytes before the prefix are dropped, so data[0] is the prefix and data[1] is the
                // payload length.
                Array.Copy(buffer, pos, data, 0, data.Length);

                byte checkSum = 0;

                byte length = data[1];

                if (data.Length < length + 5)
                {
                    throw new InvalidCastException("No valid data");
                }

                // The checksum XORs the length, subsystem, response code and every payload byte,
                // but not the prefix, which is the same way SblCommand checksums outgoing frames.
                checkSum ^= length;
                var sub = (SblSubSystemCode)data[2];
                checkSum ^= (byte)sub;
                var response = (SblResponseCode)data[3];
                checkSum ^= (byte)response;
                var payload = new byte[length];
                Array.Copy(data, 4, payload, 0, length);

                checkSum = payload.Aggregate(checkSum, (current, d) => (byte)(current ^ d));

                // The checksum byte follows the payload at index 4 + length, so for length 1 it is
                // data[5].
                var responseChecksum = data[4 + length];

                if (checkSum != responseChecksum)
                {
                    var message = string.Format(
                        "Corrupted response received: CRC 0x{0:X2} [SUBSYS: 0x{1:X2}; RESP: 0x{2:X2}; LEN: {3}]",
                        responseChecksum,
                        (byte)sub,
                        (byte)response,
                        length);

                    throw new InvalidDataException(message);
                }

                try
                {
                    return Create(sub, response, payload);
                }
                catch (Exception ex)
                {
                    // Errors from Create and from the response constructors, such as a payload of
                    // the wrong size, all surface as InvalidDataException.
                    throw new InvalidDataException("Response format is invalid or not supported.", ex);
                }
            }
            finally
            {
                port.ReadTimeout = defaultTimeout;
            }
        }

        private static bool ValidateResponse(byte[] buffer, int byteRead)
        {
            // Find the prefix
            int pos = Array.FindIndex(buffer, 0, (byte d) => d == SblResponse.ResponsePrefix);

            // At least pos + 2 bytes must have arrived, so that the length byte at pos + 1 has
            // really been read.
            if (pos < 0 || byteRead < pos + 2)
            {
                return false;
            }

            // A frame is complete at prefix position + payload length + 5, so a prefix at 2 with
            // length 1 needs 8 bytes read.
            var length = buffer[pos + 1] + pos + 5;
            return byteRead >= length;
        }

        private static SblResponse Create(SblSubSystemCode subsystem, SblResponseCode response, byte[] data)
        {
            // Only bootloader replies are accepted. The response code then picks the subclass,
            // which parses the payload and sets Status.
            if (subsystem != SblSubSystemCode.BootLoader)
            {
                throw new NotSupportedException(
                    string.Format(
                        "Response SubSystem or Code is not supported. [subsys: '0x{0:X2}'; code: '0x{1:X2}']",
                        (byte)subsystem,
                        (byte)response));
            }

            switch (response)
            {
                case SblResponseCode.WriteConfirm:
                    return new SblWriteResponse(data);

                case SblResponseCode.ReadConfirm:
                    return new SblReadResponse(data);

                case SblResponseCode.EnableConfirm:
                    return new SblEnableResponse(data);

                case SblResponseCode.HandshakeConfirm:
                    return new SblHandshakeResponse(data);

                default:
                    throw new NotSupportedException(
                        string.Format(
                            "Response SubSystem or Code is not supported. [subsys: '0x{0:X2}'; code: '0x{1:X2}']",
                            (byte)subsystem,
                            (byte)response));
            }
        }
    }
}
