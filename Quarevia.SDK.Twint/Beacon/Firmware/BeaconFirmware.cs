namespace Quarevia.SDK.Twint.Beacon.Firmware
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    using Quarevia.SDK.Contracts.Access.DeviceAccess;
    using Quarevia.SDK.Twint.Beacon.Firmware.Sbl;

    /// <summary>
    /// The beacon firmware handling class.
    /// </summary>
    internal class BeaconFirmware
    {
        // the defined version, the firmware must respect this version, otherwise it must be updated at the beacon connection.
        public static readonly Version FirmwareVersion = new Version(2, 2, 0, 0);

        /// <summary>
        /// Shared with the beacon, which uses the same port for the text protocol.
        /// </summary>
        private readonly IDeviceAccess _deviceAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="BeaconFirmware"/> class.
        /// </summary>
        /// <param name="deviceAccess">
        /// The device access.
        /// </param>
        public BeaconFirmware(IDeviceAccess deviceAccess)
        {
            this._deviceAccess = deviceAccess;
        }

        public static bool NeedUpgrade(Version actualVersion)
        {
            return actualVersion < FirmwareVersion;
        }

        /// <summary>
        /// Update the beacon flash firmware if the current one is outdated.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        /// <exception cref="Exception">
        /// Thrown when the handshake with beacon failed, or the firmware upgrade has failed.
        /// </exception>
        public async Task UpgradeFirmware()
        {
            // The handshake comes first, so a silent device throws before the firmware resource is
            // opened.
            if (!await this.HandshakeAsync())
            {
                throw new Exception("SBL handshake failed: device is not responding.");
            }

            Assembly selfAssembly = typeof(UniversalBeacon).GetTypeInfo().Assembly;
            // GetManifestResourceStream returns null when the name doesn't match an embedded
            // resource. UploadAsync then throws ArgumentException.
            using (Stream stream = selfAssembly.GetManifestResourceStream("Quarevia.SDK.Twint.Beacon.Firmware.Data.firmware.bin"))
            {
                await this.UploadAsync(stream, true);
            }
        }

        /// <summary>
        /// The SBL handshake to initiate firmware flashing phase.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<bool> HandshakeAsync()
        {
            // The caller's timeout is saved and always restored in finally, so the beacon's normal
            // read timeout survives the handshake.
            var defaultTimeout = this._deviceAccess.ReadTimeout;

            try
            {
                this._deviceAccess.ReadTimeout = 2000;

                // Try 5 times and return true on the first successfuly handshake
                for (int numTryHandshake = 1; numTryHandshake <= 5; numTryHandshake++)
                {
                    // First send 'invalid' data for process initialization (based on firmware SBL code)
                    this._deviceAccess.WriteData(Encoding.UTF8.GetBytes("\rF,AFFE\r"));
                    // Gives the device time to process the preceding data before the handshake
                    // command.
                    await Task.Delay(500);

                    var buffer = new SblHandshakeCommand().GetBytes();
                    this._deviceAccess.WriteData(buffer);

                    // Only a well-formed response with the wrong code or status leads to another
                    // attempt.
                    var response = new ParseAction().Execute(this._deviceAccess);
                    if (response.Response == SblResponseCode.HandshakeConfirm &&
                        response.Status == SblStatusCode.Success)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                // An exception on any attempt, including ParseAction finding no valid reply, ends
                // all attempts at once and reports failure instead of throwing.
                return false;
            }
            finally
            {
                this._deviceAccess.ReadTimeout = defaultTimeout;
            }
        }

        private async Task UploadAsync(Stream firmwareStream, bool verify = false)
        {
            // Position and Length are used, so the stream must be seekable. An empty image is
            // rejected before anything is written.
            if (firmwareStream == null || firmwareStream.Length == 0)
            {
                throw new ArgumentException(string.Format("{0} isn't valid", "firmwareStream"));
            }

            var defaultTimeout = this._deviceAccess.ReadTimeout;

            // reset stream to first byte.
            firmwareStream.Position = 0;

            // reset read timeout to low timeout as we must read and write timely during data transmit.
            var memoryBlockSize = SblCommand.MemoryBlockSize;
            var buffer = new byte[memoryBlockSize];
            this._deviceAccess.ReadTimeout = 200;
            try
            {
                // store fw slices
                int writeCount = 0;
                // writeCount is both the byte offset in the image and the device address. Each
                // block is padded with 0xFF to the block size. For example, a 600-byte image with
                // 256-byte blocks goes out as blocks at 0, 256 and 512, and the last block holds
                // 88 data bytes and 168 bytes of 0xFF.
                while (writeCount < firmwareStream.Length)
                {
                    // Read next block of firmware data (pad with 0xFF)
                    for (var j = firmwareStream.Read(buffer, 0, buffer.Length); j < buffer.Length; j++)
                    {
                        buffer[j] = 0xFF;
                    }

                    Exception lastException = null;
                    // Each block gets up to five attempts. The first error is kept and rethrown
                    // only if all five fail.
                    for (var numTry = 1; numTry <= 5; numTry++)
                    {
                        try
                        {
                            // Send firmware data in block of buffer.Length.
                            var writeDataToSend = new SblWriteCommand((uint)writeCount, buffer).GetBytes();
                            this._deviceAccess.WriteData(writeDataToSend);

                            // Check whether the response is correct.
                            var response = new ParseAction().Execute(this._deviceAccess);
                            if (response.Response != SblResponseCode.WriteConfirm)
                            {
                                throw new Exception(
                                    string.Format(
                                        "Device response to 'Write' command is invalid: RSP = 0x{0:X2}. [addr: 0x{1:X4}]",
                                        (byte)response.Response,
                                        writeCount));
                            }

                            if (response.Status != SblStatusCode.Success)
                            {
                                throw new Exception(
                                    string.Format(
                                        "'Write' command failed with status: 0x{0:X2}. [addr: 0x{1:X4}]",
                                        (byte)response.Status,
                                        writeCount));
                            }

                            // A success clears the error from earlier failed attempts, so the
                            // block counts as written.
                            lastException = null;
                        }
                        catch (Exception ex)
                        {
                            if (lastException == null)
                            {
                                lastException = ex;
                            }

                            continue;
                        }

                        // No exception, we can continue
                        break;
                    }

                    if (lastException != null)
                    {
                        throw lastException;
                    }

                    // Always advances by a full block, also after a padded last block, which ends
                    // the loop.
                    writeCount += buffer.Length;
                }

                // Verify that the writing operation is successful
                if (verify)
                {
                    // reset stream to first byte.
                    firmwareStream.Position = 0;

                    // Read memory by block
                    buffer = new byte[memoryBlockSize];

                    var readCount = 0;
                    // Verification reads back from address 0 and compares against the same
                    // 0xFF-padded blocks, so the padding must read back as written.
                    for (uint address = 0; address < firmwareStream.Length; address += (byte)buffer.Length)
                    {
                        // Read next block of firmware data (pad with 0xFF)
                        for (var j = firmwareStream.Read(buffer, 0, buffer.Length); j < buffer.Length; j++)
                        {
                            buffer[j] = 0xFF;
                        }

                        Exception lastException = null;
                        for (var numTry = 1; numTry <= 5; numTry++)
                        {
                            try
                            {
                                // Send read command
                                this._deviceAccess.WriteData(new SblReadCommand(address).GetBytes());

                                // Check the response
                                var response = new ParseAction().Execute(this._deviceAccess);
                                if (response.Response != SblResponseCode.ReadConfirm)
                                {
                                    throw new Exception(
                                        string.Format(
                                            "Device response to 'Read' command is invalid: RSP = 0x{0:X2}. [addr: 0x{1:X4}]",
                                            (byte)response.Response,
                                            address));
                                }

                                if (response.Status != SblStatusCode.Success)
                                {
                                    throw new Exception(
                                        string.Format(
                                            "'Read' command failed with status: 0x{0:X2}. [addr: 0x{1:X4}]",
                                            (byte)response.Status,
                                            address));
                                }

                                // SequenceEqual also compares lengths, so the reply must carry
                                // exactly one block of data.
                                if (!response.Data.SequenceEqual(buffer))
                                {
                                    throw new Exception(
                                        string.Format(
                                            "Memory verification failed at block #{0}. [addr: 0x{1:X4}]",
                                            readCount,
                                            address));
                                }

                                lastException = null;
                            }
                            catch (Exception ex)
                            {
                                if (lastException == null)
                                {
                                    lastException = ex;
                                }

                                continue;
                            }

                            // No exception, we can continue
                            break;
                        }

                        if (lastException != null)
                        {
                            throw lastException;
                        }

                        readCount++;
                    }
                }

                // Send Enable command to switch to firmware
                this._deviceAccess.WriteData(new SblEnableCommand().GetBytes());

                // Check the response
                var responseEnable = new ParseAction().Execute(this._deviceAccess);
                // The Enable command is reached only after every block was written and, with
                // verify, read back and matched. Any earlier failure throws before the device is
                // switched.
                if (responseEnable.Response != SblResponseCode.EnableConfirm)
                {
                    var message = string.Format(
                        "Device response to 'Enable' command is invalid: RSP = 0x{0:X2}.",
                        (byte)responseEnable.Response);

                    throw new Exception(message);
                }

                if (responseEnable.Status != SblStatusCode.Success)
                {
                    var message = string.Format(
                        "'Enable' command failed with status: 0x{0:X2}.",
                        (byte)responseEnable.Status);

                    throw new Exception(message);
                }
            }
            finally
            {
                // Reset default value
                this._deviceAccess.ReadTimeout = defaultTimeout;
            }

            // Runs only after a successful upload; when any step throws, the method exits without
            // this pause.
            await Task.Delay(500);
        }
    }
}
