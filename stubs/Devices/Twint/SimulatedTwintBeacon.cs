// Stand-in for a Twint beacon (SuperBeacon) on a USB serial port: the text protocol of its application firmware
// (poll, version, activation, operating parameter, stop, a phone's connection and message) and its SBL bootloader
// (handshake, write, read, enable) that flashes a firmware image and boots it, reporting the image's version.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Quarevia.Stubs.Devices.Twint
{
    /// <summary>
    /// A beacon that receives lines ending in carriage return, switches to bootloader frames after
    /// "F", and boots the flashed image on enable.
    /// </summary>
    public class SimulatedTwintBeacon : SimulatedSerialDevice
    {
        private const byte FramePrefix = 0xFE;
        private const byte BootLoader = 0x4D;
        private const int BlockSize = 64;

        private readonly List<byte> _received = new List<byte>();
        private readonly byte[] _flash = Enumerable.Repeat((byte)0xFF, (0xFFFF << 2) + BlockSize).ToArray();
        private bool _inBootLoader;
        private bool _enabled;
        private bool _phoneConnected;
        private string _operatingParameter;

        /// <summary>A beacon whose flash holds a firmware of the given version.</summary>
        public SimulatedTwintBeacon(string macAddress, string version)
        {
            MacAddress = macAddress;
            Encoding.ASCII.GetBytes(version).CopyTo(_flash, 0);
            Version = version;
        }

        public string MacAddress { get; }

        /// <summary>The version of the firmware the beacon runs.</summary>
        public string Version { get; private set; }

        /// <summary>A phone connects to the beacon and sends a transaction request.</summary>
        public void PhoneConnects(string message)
        {
            lock (_received)
            {
                _phoneConnected = true;
                SendLine("x,1");
                SendLine("d," + message);
            }
        }

        /// <summary>The beacon sends a line on its own.</summary>
        public void SendLine(string line)
        {
            Send(Encoding.UTF8.GetBytes(line + "\r"));
        }

        protected override void Receive(byte[] data)
        {
            lock (_received)
            {
                _received.AddRange(data);
                while (_inBootLoader ? TakeFrame() : TakeLine())
                {
                }
            }
        }

        private bool TakeLine()
        {
            var end = _received.IndexOf((byte)'\r');
            if (end < 0)
            {
                return false;
            }
            var fields = Encoding.UTF8.GetString(_received.Take(end).ToArray()).Split(',');
            _received.RemoveRange(0, end + 1);
            var argument = fields.Length > 1 ? fields[1] : "";
            switch (fields[0])
            {
                case "P":
                    var status = _phoneConnected ? 2 : _enabled && _operatingParameter != null ? 1 : 0;
                    SendLine(string.Format("p,{0},{1},{2}", argument, status, _operatingParameter ?? "-"));
                    break;
                case "V":
                    SendLine(string.Format("v,{0},{1}", MacAddress, Version));
                    break;
                case "Y":
                    _enabled = argument == "01";
                    break;
                case "S":
                    _operatingParameter = argument;
                    break;
                case "T":
                    _enabled = _phoneConnected = false;
                    break;
                case "F":
                    // the application firmware hands over to the bootloader, which takes the following bytes as frames
                    _inBootLoader = true;
                    break;
            }
            return true;
        }

        private bool TakeFrame()
        {
            var start = _received.IndexOf(FramePrefix);
            _received.RemoveRange(0, start < 0 ? _received.Count : start);
            if (_received.Count < 2 || _received.Count < _received[1] + 5)
            {
                return false;
            }
            var frame = _received.Take(_received[1] + 5).ToArray();
            _received.RemoveRange(0, frame.Length);
            if (frame.Skip(1).Aggregate(0, (cs, b) => cs ^ b) != 0 || frame[2] != BootLoader)
            {
                return true; // corrupted or foreign frame: not answered
            }
            var payload = frame.Skip(4).Take(frame[1]).ToArray();
            var address = payload.Length >= 2 ? (payload[0] | payload[1] << 8) << 2 : 0;
            switch (frame[3])
            {
                case 0x04: // handshake
                    Reply(0x84, payload.Length == 1 ? 0 : 1);
                    break;
                case 0x01: // write a block
                    if (payload.Length == 2 + BlockSize)
                    {
                        Array.Copy(payload, 2, _flash, address, BlockSize);
                    }
                    Reply(0x81, payload.Length == 2 + BlockSize ? 0 : 1);
                    break;
                case 0x02: // read a block
                    Reply(0x82, payload.Length == 2 ? 0 : 1, payload.Take(2).Concat(_flash.Skip(address).Take(BlockSize)).ToArray());
                    break;
                case 0x03: // enable: boot the image when it carries its version
                    var image = Encoding.ASCII.GetString(_flash.TakeWhile(b => b != 0xFF).ToArray());
                    var valid = System.Version.TryParse(image, out _);
                    Reply(0x83, valid ? 0 : 1);
                    if (valid)
                    {
                        Version = image;
                        _inBootLoader = _enabled = _phoneConnected = false;
                        _operatingParameter = null;
                    }
                    break;
            }
            return true;
        }

        private void Reply(byte response, int status, params byte[] data)
        {
            var frame = new List<byte> { FramePrefix, (byte)(data.Length + 1), BootLoader, response, (byte)status };
            frame.AddRange(data);
            frame.Add((byte)frame.Skip(1).Aggregate(0, (cs, b) => cs ^ b));
            Send(frame.ToArray());
        }
    }
}
