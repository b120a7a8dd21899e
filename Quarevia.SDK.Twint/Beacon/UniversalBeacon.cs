/*
 * Drives a serial-attached beacon over a text protocol: commands go out as carriage-return-framed
 * UTF-8 strings, and replies are read, split on carriage returns and dispatched by their
 * one-letter code. InitAsync must run before OpenAsync. OpenAsync opens the port, sends a poll,
 * and starts two loops: a reading loop that runs back to back and a polling loop every five
 * seconds. One SemaphoreSlim serialises all device use between the public calls and both loops.
 * Replies drive Status, which raises StatusChanged, and data replies set Message, which raises
 * MessageReceived; a missed poll reply can lead to a firmware handshake and upgrade.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Quarevia.SDK.Twint.Beacon.Firmware;
using Quarevia.SDK.Contracts.Access.DeviceAccess;
using Quarevia.SDK.Twint.DeviceAccess.Factories;

namespace Quarevia.SDK.Twint.Beacon
{
    public class UniversalBeacon : IBeacon
    {
        private const int DeviceReadTimeout = 1000;
        private const int DeviceWriteTimeout = 1000;
        private const string PollingCommand = "\rP,0000\r";

        private readonly IDeviceAccessFactory _deviceAccessFactory;
        private IDeviceAccess _deviceAccess;
        private BeaconStatus _status;
        private string _readBuffer;
        private byte[] _message;

        private Task PollingTask { get; set; }
        private CancellationTokenSource PollingTaskCancellationTokenSource { get; set; }
        private Task ReadingTask { get; set; }
        private CancellationTokenSource ReadingTaskCancellationTokenSource { get; set; }
        private BeaconConfiguration Configuration { get; set; }
        /// <summary>
        /// In every state except Open the poll reply is awaited for 1000 ms. In Open it is awaited
        /// for 5000 ms, because silence in that state starts a firmware handshake rather than just
        /// marking the beacon NotResponding.
        /// </summary>
        private int PollingResponseTimeout => Status != BeaconStatus.Open ? DeviceReadTimeout : 5000;
        private SemaphoreSlim DeviceAccessSemaphore { get; } = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Created unsignalled. The reading loop sets it when a well-formed poll reply arrives, and
        /// the polling loop resets it after seeing it, so each poll round waits for a fresh reply.
        /// </summary>
        private ManualResetEvent PollingResponseEvent { get; } = new ManualResetEvent(false);

        public bool IsActive => Status == BeaconStatus.Connected || Status == BeaconStatus.Online;

        public BeaconStatus Status
        {
            get { return _status; }
            // StatusChanged is raised only on a real change. Message is then cleared for every
            // state except Connected, which raises MessageReceived with null Data if a message was
            // stored.
            private set
            {
                if (Status == value) return;
                _status = value;
                StatusChanged?.Invoke(this, new StatusChangedEventArgs(Status));
                if (value != BeaconStatus.Connected) Message = null;
            }
        }

        public byte[] Message
        {
            // The stored bytes stay hidden unless Connected, so callers read null in every other
            // state.
            get { return Status == BeaconStatus.Connected ? _message : null; }
            private set
            {
                // This is a reference comparison, and each 'd' reply builds a new array, so every
                // data reply raises MessageReceived even when its content repeats.
                if (_message == value) return;
                _message = value;
                MessageReceived?.Invoke(this, new MessageReceivedEventArgs { Data = value });
            }
        }

        /// <summary>
        /// Top-level reply shape is one code letter from the set, a comma, then the rest. Codes 'a'
        /// and 'g' match here but have no case below, so they are ignored.
        /// </summary>
        static readonly Regex BeaconMessageFormat = new Regex(@"^(?<code>[adglpxv]),(?<message>.+)$", RegexOptions.Singleline);
        /// <summary>
        /// Poll reply body is four characters, a comma, a one- or two-digit status, a comma, then
        /// the rest. For example "0000,1,abc" yields status 1, which maps to Online. Two digits cap
        /// the status at 99, so Convert.ToByte cannot overflow.
        /// </summary>
        static readonly Regex BeaconPollMessageParams = new Regex(@"^(?<code>.{4}),(?<status>\d{1,2}),(?<message>.+)$", RegexOptions.Singleline);
        static readonly Regex BeaconVersionMessageParams = new Regex(@"^(?<macaddress>.{12}),(?<version>.+)$", RegexOptions.Singleline);
        /// <summary>
        /// Removes every character except digits and dots. For example "v1.2.3b" becomes "1.2.3"
        /// before being parsed as a Version.
        /// </summary>
        static readonly Regex BeaconVersionRegex = new Regex(@"[^\d.]+");

        public string FirmwareVersion { get; } = BeaconFirmware.FirmwareVersion.ToString();

        public UniversalBeacon(IDeviceAccessFactory deviceAccessFactory)
        {
            _deviceAccessFactory = deviceAccessFactory;
        }

        public async Task InitAsync(string portName, BeaconConfiguration configuration, CancellationToken cancellationToken)
        {
            if (configuration == null)
                throw new ArgumentNullException(nameof(configuration));
            // The cancellation check happens before the semaphore is taken, and a null
            // configuration throws before any state changes.
            await DeviceAccessSemaphore.WaitAsync(cancellationToken);
            try
            {
                Configuration = configuration;
                // The private CloseAsync is used because the semaphore is already held here; the
                // public overload would wait on it again and never get it.
                if (_deviceAccess?.IsOpen ?? false)
                    await CloseAsync();
                else
                    Status = BeaconStatus.Close;
                _deviceAccess = _deviceAccessFactory.Create("Serial", portName, portName);
                _deviceAccess.ReadTimeout = DeviceReadTimeout;
                _deviceAccess.WriteTimeout = DeviceWriteTimeout;
            }
            finally
            {
                DeviceAccessSemaphore.Release();
            }
        }

        /// <summary>
        /// Loops are started only after a successful open, with fresh token sources. Both loops
        /// block on the semaphore until this method releases it, so the commands sent here always
        /// go out before the loops' first read or poll.
        /// </summary>
        public virtual async Task OpenAsync(CancellationToken cancellationToken)
        {
            await DeviceAccessSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (_deviceAccess == null)
                    throw new Exception("Not initialized");
                if (Configuration == null)
                    throw new Exception("Not initialized");
                // An already open port returns early without restarting the loops.
                if (_deviceAccess.IsOpen)
                    return;
                try
                {
                    await Task.Run(() => { _deviceAccess.Open(); }, cancellationToken);
                    Status = BeaconStatus.Open;
                }
                catch (Exception)
                {
                    // An open failure is reported only through Status, and no loops are started.
                    Status = BeaconStatus.CannotOpenPort;
                    return;
                }
                ReadingTaskCancellationTokenSource = new CancellationTokenSource();
                PollingTaskCancellationTokenSource = new CancellationTokenSource();
                await SendCommandAsync(PollingCommand);
                ReadingTask = Run(ReadingCommandAsync, TimeSpan.Zero, ReadingTaskCancellationTokenSource.Token);
                await InitBeaconAsync().ConfigureAwait(false);
                PollingTask = Run(PollingCommandAsync, TimeSpan.FromSeconds(5), PollingTaskCancellationTokenSource.Token);

                
            }
            finally
            {
                DeviceAccessSemaphore.Release();
            }
        }

        public virtual async Task CloseAsync(CancellationToken cancellationToken)
        {
            await DeviceAccessSemaphore.WaitAsync(cancellationToken);
            try
            {
                await CloseAsync();
            }
            finally
            {
                // Any exception from releasing the semaphore is swallowed so that it does not
                // replace the result of the close.
                try
                {
                    DeviceAccessSemaphore.Release();
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        private Task StopCommandAsync()
        {
            return SendCommandAsync("\rT\r");
        }

        private Task InitBeaconAsync()
        {
            return SendCommandAsync("\rV\r");
        }

        private async Task ActivateBeaconAsync()
        {
            await SendCommandAsync("\rY,01\r");
            await SendCommandAsync($"\rS,{Configuration.OperatingParameter}\r");
        }

        /// <summary>
        /// Because this method is not async, a closed port throws to the caller at once instead of
        /// through the returned task.
        /// </summary>
        private Task SendCommandAsync(string command)
        {
            if (!_deviceAccess.IsOpen)
                throw new Exception("Port closed");
            return Task.Run(() => _deviceAccess.WriteData(Encoding.UTF8.GetBytes(command)));
        }

        /// <summary>
        /// Callers must already hold the semaphore. The stop command is best effort. Cancelling
        /// both token sources ends the loops at their next check or delay. Status becomes Close
        /// even if closing the port throws.
        /// </summary>
        private async Task CloseAsync()
        {
            if (_deviceAccess == null)
                throw new Exception("Not initialized");
            try
            {
                if (_deviceAccess.IsOpen)
                    await StopCommandAsync();
            }
            catch (Exception)
            {
                // ignored
            }
            try
            {
                ReadingTaskCancellationTokenSource?.Cancel();
                PollingTaskCancellationTokenSource?.Cancel();
                await Task.Run(() => { _deviceAccess.Close(); });
            }
            finally
            {
                Status = BeaconStatus.Close;
            }
        }

        /// <summary>
        /// The poll is sent under the semaphore. The wait for its reply happens on a pool thread,
        /// because WaitOne blocks.
        /// </summary>
        private async Task PollingCommandAsync(CancellationToken cancellationToken)
        {
            await DeviceAccessSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;
                await SendCommandAsync(PollingCommand);
            }
            finally
            {
                DeviceAccessSemaphore.Release();
            }
            // The semaphore is released before waiting so that the reading loop can take it, read
            // the reply and set PollingResponseEvent; holding it here would guarantee a timeout.
            await Task.Run(async () =>
            {
                if (PollingResponseEvent.WaitOne(PollingResponseTimeout))
                    PollingResponseEvent.Reset();
                else
                {
                    // A timeout outside Open only marks NotResponding. In Open, a successful
                    // handshake leaves Status as UpdatingFirmware after the upgrade until a later
                    // poll reply changes it.
                    if (Status != BeaconStatus.Open)
                    {
                        Status = BeaconStatus.NotResponding;
                        return;
                    }
                    await DeviceAccessSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
                    try
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return;
                        var beaconFirmware = new BeaconFirmware(_deviceAccess);
                        if (await beaconFirmware.HandshakeAsync())
                        {
                            Status = BeaconStatus.UpdatingFirmware;
                            await beaconFirmware.UpgradeFirmware();
                        }
                        else
                            Status = BeaconStatus.NotResponding;
                    }
                    catch (Exception)
                    {
                        Status = BeaconStatus.NotResponding;
                    }
                    finally
                    {
                        DeviceAccessSemaphore.Release();
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Performs one read per call. Text left over from the last read is prepended, then the
        /// result is split on '\r'. For example, "p,0000,1,a\rd,he" handles "p,0000,1,a" and keeps
        /// "d,he" for the next read. "x,1\r" splits into "x,1" and "", clears the buffer, and the
        /// empty entry is skipped by the handler.
        /// </summary>
        private async Task ReadingCommandAsync(CancellationToken cancellationToken)
        {
            await DeviceAccessSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;
                try
                {
                    var data = await Task.Run(() => _deviceAccess.ReadData(), cancellationToken).ConfigureAwait(false);
                    // On the first read _readBuffer is null, which string concatenation treats as
                    // empty.
                    var buffer = _readBuffer + Encoding.UTF8.GetString(data, 0, data.Length);
                    var messages = buffer.Split('\r');
                    if (!buffer.EndsWith("\r"))
                    {
                        _readBuffer = messages.LastOrDefault();
                        messages = messages.Take(messages.Length - 1).ToArray();
                    }
                    else
                        _readBuffer = string.Empty;
                    for (var i = 0; i < messages.Length; i++)
                        try
                        {
                            await HandleBeaconMessageAsync(messages[i]);
                        }
                        catch (Exception)
                        {
                            // A failing message sets NotResponding but does not stop the remaining
                            // messages from this read; read errors themselves are swallowed below.
                            Status = BeaconStatus.NotResponding;
                        }
                }
                catch (Exception)
                {
                    // ignored
                }

            }
            finally
            {
                DeviceAccessSemaphore.Release();
            }
        }

        /// <summary>
        /// Runs inside the reading loop while the semaphore is held, so replies that send commands
        /// or upgrade firmware do so without retaking it.
        /// </summary>
        private async Task HandleBeaconMessageAsync(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            var res = BeaconMessageFormat.Match(message);
            if (!res.Success)
            {
                Status = BeaconStatus.NotResponding;
                return;
            }
            var code = res.Groups["code"].Value[0];
            var data = res.Groups["message"].Value;
            switch (code)
            {
                // poll
                case 'p':
                    res = BeaconPollMessageParams.Match(data);
                    if (!res.Success)
                    {
                        Status = BeaconStatus.NotResponding;
                        return;
                    }
                    // The event is set before the status switch, so a reply whose status value is
                    // not 0, 1 or 2 still counts as a poll response.
                    PollingResponseEvent.Set();
                    switch (Convert.ToByte(res.Groups["status"].Value))
                    {
                        case 0:
                            Status = BeaconStatus.Open;
                            // Sending the activation commands throws if the port has closed; the
                            // reading loop then turns that into NotResponding.
                            await ActivateBeaconAsync();
                            break;
                        case 1:
                            Status = BeaconStatus.Online;
                            break;
                        case 2:
                            Status = BeaconStatus.Connected;
                            break;
                        default:
                            Status = BeaconStatus.NotResponding;
                            break;
                    }
                    break;
                // data
                case 'd':
                    Message = Encoding.UTF8.GetBytes(data);
                    break;
                // connect
                case 'x':
                    // Only the first comma-separated field is used. Values other than 0 and 1
                    // leave Status unchanged, while non-numeric text throws and becomes
                    // NotResponding in the reading loop.
                    switch (Convert.ToByte(data.Split(',').First()))
                    {
                        case 0:
                            Status = BeaconStatus.Online;
                            break;
                        case 1:
                            Status = BeaconStatus.Connected;
                            break;
                    }
                    break;
                // version
                case 'v':
                    res = BeaconVersionMessageParams.Match(data);
                    if (!res.Success)
                    {
                        Status = BeaconStatus.NotResponding;
                        return;
                    }
                    // The Version constructor throws on text without at least a major and minor
                    // part, such as "7". That exception is reported as NotResponding by the
                    // reading loop.
                    if (BeaconFirmware.NeedUpgrade(new Version(BeaconVersionRegex.Replace(res.Groups["version"].Value, ""))))
                    {
                        Status = BeaconStatus.UpdatingFirmware;
                        await new BeaconFirmware(_deviceAccess).UpgradeFirmware();
                        Status = BeaconStatus.Open;
                    }
                    break;
                // led
                case 'l':
                    break;
            }
        }

        /// <summary>
        /// Invokes doWork, stops if cancelled, waits for the given period, and repeats. A zero
        /// period makes the reading loop run continuously. An exception from doWork or from the
        /// cancelled delay ends the loop and completes the returned task with that exception.
        /// </summary>
        private static async Task Run(Func<CancellationToken, Task> doWork, TimeSpan period, CancellationToken cancellationToken)
        {
            do
            {
                await doWork.Invoke(cancellationToken).ConfigureAwait(false);
                if (cancellationToken.IsCancellationRequested)
                    return;
                await Task.Delay(period, cancellationToken).ConfigureAwait(false);
            }
            while (!cancellationToken.IsCancellationRequested);
        }

        public event EventHandler<StatusChangedEventArgs> StatusChanged;
        public event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }

    public class BeaconConfiguration
    {
        /// <summary>
        /// Inserted into the second activation command sent after a poll reply with status 0.
        /// </summary>
        public string OperatingParameter { get; set; }
    }

    public class MessageReceivedEventArgs
    {
        /// <summary>
        /// Holds the bytes of the data reply, or null when the message is cleared.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class StatusChangedEventArgs
    {
        public BeaconStatus Status { get; set; }

        public StatusChangedEventArgs(BeaconStatus status)
        {
            Status = status;
        }
    }
}
