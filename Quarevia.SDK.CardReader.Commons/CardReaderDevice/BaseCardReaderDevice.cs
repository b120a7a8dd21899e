/*
 * Drives a card reader through a queue of device commands and turns what the device manager
 * reports into a reader state and media events. Each public method packs its arguments into a
 * parameters object and hands it to one of eight commands built in the constructor. That command's
 * worker (a Command* method) talks to the device manager and writes a result or an Exception back
 * onto the parameters. The matching *Callback method then reports that result or Exception to the
 * caller. Init must succeed before the other workers can reach a device manager, and Open must run
 * before media polling, because SendCardUpdateEvent reads the media information that Open resets.
 * Every state change goes through the private State setter, which raises events and reschedules
 * the open and polling commands.
 */
using System;
using Quarevia.SDK.CardReader.Commons.DeviceManager;
using Quarevia.SDK.CardReader.Commons.DeviceManager.Factories;
using Quarevia.SDK.CardReader.Commons.MediaData;
using Quarevia.SDK.CardReader.Commons.ReaderState;
using Quarevia.SDK.CardReader.Commons.Resources;
using Quarevia.SDK.CardReader.Commons.Utils;
using Quarevia.SDK.CardReader.Contracts;
using Quarevia.SDK.CardReader.Contracts.EventArgs;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.MediaData;
using Quarevia.SDK.CardReader.Contracts.MediaInformation;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.ReaderState;
using Quarevia.SDK.Commons.DeviceCommand;
using Quarevia.SDK.Commons.DeviceCommand.Factories;
using Quarevia.SDK.Commons.Utils;

namespace Quarevia.SDK.CardReader.Commons.CardReaderDevice
{
    /// <summary>
    /// Keeps a single reader state plus the last media seen, and uses them both to report state and
    /// to smooth card arrival and removal over time. Subclasses can change how states are described
    /// by overriding GetStateDetail.
    /// </summary>
    public class BaseCardReaderDevice
    {
        /// <summary>
        /// Creates and owns the eight commands; the constructor is its only use in this class.
        /// </summary>
        private readonly IDeviceCommandManager _commandManager;

        private readonly IDeviceManagerFactory _deviceManagerFactory;

        /// <summary>
        /// Each command pairs a worker with its callback and starts in Manual mode.
        /// UpdateCommandState later switches _commandOpen and _commandGetMediaInformation to Always
        /// or Delayed, so they run on their own schedule.
        /// </summary>
        private readonly IDeviceCommand _commandInit;
        private readonly IDeviceCommand _commandOpen;
        private readonly IDeviceCommand _commandClose;
        private readonly IDeviceCommand _commandGetMediaInformation;
        private readonly IDeviceCommand _commandGetMediaInformationExtended;
        private readonly IDeviceCommand _commandUpdateMedia;
        private readonly IDeviceCommand _commandAddSecurityMedia;
        private readonly IDeviceCommand _commandGetReaderInformation;

        /// <summary>
        /// Backing value of State. Write it only through the State setter, so that events fire and
        /// the command schedule follows the change.
        /// </summary>
        private StateOfCardReader _state;

        /// <summary>
        /// Media reported by the last accepted read. Open resets it to an empty UID, and
        /// SendCardUpdateEvent compares each new read against it. It stays null until Open runs.
        /// </summary>
        private IMediaInformation _lastMediaInformation;
        /// <summary>
        /// Environment.TickCount at the last accepted read. The MediaRemoveTimeout window is
        /// measured from this tick.
        /// </summary>
        private int _lastUidTick;
        /// <summary>
        /// Environment.TickCount at the first sighting of an unauthenticated card after an empty
        /// reader; 0 means no sighting is pending.
        /// </summary>
        private int _lastUnauthenticateTick;

        /// <summary>
        /// Set by a successful Init. While it is null, every worker throws NotInitializedException
        /// and SdkInformation refuses to answer.
        /// </summary>
        private IDeviceManager _deviceManager;
        /// <summary>
        /// Configuration stored by a successful Init; SendCardUpdateEvent reads MediaRemoveTimeout
        /// from it.
        /// </summary>
        private IReaderDeviceConfiguration _readerDeviceConfiguration;

        /// <summary>
        /// The connection the caller asked for most recently: Open sets it to true and Close to
        /// false. Workers read it to drop an open or close that a later request has overtaken, and
        /// to skip polling while the reader is meant to be closed.
        /// </summary>
        private bool _connectionStateOrder;

        /// <summary>
        /// All three dependencies are required. Each command is registered with its worker and its
        /// callback, which both receive the same parameters type.
        /// </summary>
        public BaseCardReaderDevice(IDeviceCommandManager deviceCommandManager, IDeviceCommandParametersFactory deviceCommandParametersFactory, IDeviceManagerFactory deviceManagerFactory)
        {
            if (deviceCommandManager == null) throw new ArgumentNullException("deviceCommandManager");
            if (deviceCommandParametersFactory == null) throw new ArgumentNullException("deviceCommandParametersFactory");
            if (deviceManagerFactory == null) throw new ArgumentNullException("deviceManagerFactory");
            _commandManager = deviceCommandManager;

            _deviceManagerFactory = deviceManagerFactory;

            // The method groups passed here are the private worker and callback pairs defined
            // further down in this class.
            _commandInit = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandInit, InitCallback, DeviceCommandState.Manual));
            _commandOpen = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandOpen, OpenCallback, DeviceCommandState.Manual));
            _commandClose = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandClose, CloseCallback, DeviceCommandState.Manual));
            _commandGetMediaInformation = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandGetMediaInformation, GetMediaInformationCallback, DeviceCommandState.Manual));
            _commandGetMediaInformationExtended = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandGetMediaInformationExtended, GetMediaInformationExtendedCallback, DeviceCommandState.Manual));
            _commandUpdateMedia = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandUpdateMedia, UpdateMediaCallback, DeviceCommandState.Manual));
            _commandAddSecurityMedia = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandAddSecurityMedia, AddSecurityMediaCallback, DeviceCommandState.Manual));
            _commandGetReaderInformation = _commandManager.CreateNewCommand(deviceCommandParametersFactory.Create(CommandGetReaderInformation, GetReaderInformationCallback, DeviceCommandState.Manual));
        }

        /// <summary>
        /// Raised through SynchronizeThread when an accepted read changes the card's UID or
        /// authentication; it carries NoMedia for an empty UID and MediaPresent otherwise.
        /// </summary>
        public event MediaStateChangedEventHandler MediaStateChanged;

        /// <summary>
        /// Raised through SynchronizeThread on every actual change of State.
        /// </summary>
        public event StateChangedEventHandler ReaderStateChanged;

        /// <summary>
        /// Raised only when a state change also changes the category from GetStateDetail
        /// (Deactivate, Activate or Error). For example, NoCard to CardPresent stays Activate and
        /// raises nothing here.
        /// </summary>
        public event TypeOfStateChangedEventHandler ReaderTypeOfStateChanged;

        /// <summary>
        /// Builds a new detail object on each read, so overrides of GetStateDetail are respected.
        /// </summary>
        public IReaderState ReaderState
        {
            get { return GetStateDetail(_state); }
        }

        /// <summary>
        /// Setting the same value again does nothing: no events fire and the command schedule is
        /// left as it is.
        /// </summary>
        private StateOfCardReader State
        {
            set
            {
                if (_state == value) return;

                // The old detail is captured before _state changes, so the category comparison
                // below sees old against new.
                var lastState = GetStateDetail(_state);
                _state = value;

                // The handler is checked again inside the queued delegate because subscribers may
                // detach before it runs. The delegate reads ReaderState when it runs, so it
                // reports the state current at that moment.
                if (ReaderTypeOfStateChanged != null && lastState.TypeOfState != ReaderState.TypeOfState)
                    SynchronizeThread.ExecuteInThread((sender, param) =>
                    {
                        if (ReaderTypeOfStateChanged != null)
                            ReaderTypeOfStateChanged(this, new ReaderTypeOfStateChangedEventArgs { State = ReaderState });
                    }, this, null);

                if (ReaderStateChanged != null)
                    SynchronizeThread.ExecuteInThread((sender, param) =>
                    {
                        if (ReaderStateChanged != null)
                            ReaderStateChanged(this, new ReaderStateChangedEventArgs { State = ReaderState });
                    }, this, null);

                // Runs after both events are queued, so a new state immediately changes how often
                // the open and polling commands fire.
                UpdateCommandState();
            }
            get { return _state; }
        }

        /// <summary>
        /// Queues the init worker. The result arrives through callback or exceptionCallback;
        /// nothing is thrown here.
        /// </summary>
        public void Init(IReaderDeviceConfiguration configuration, EventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _commandInit.ExecuteNewCommand(new Parameters.InitParameters { ReaderDeviceConfiguration = configuration, Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// Resets the remembered media to an empty UID so that the first polled card counts as an
        /// arrival. The connection intent is set before queueing so that CommandOpen sees it.
        /// </summary>
        public void Open(EventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _lastMediaInformation = new MediaInformation(string.Empty, string.Empty, false, new ParameterList(), null);
            _connectionStateOrder = true;
            _commandOpen.ExecuteNewCommand(new Parameters.OpenParameters { Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// Clearing the intent before queueing makes a pending or scheduled CommandOpen return
        /// without opening, and lets CommandClose go ahead.
        /// </summary>
        public void Close(EventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _connectionStateOrder = false;
            _commandClose.ExecuteNewCommand(new Parameters.CloseParameters { Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// Reports the media found by one session through callback; the same worker also runs on
        /// the polling schedule.
        /// </summary>
        public void GetMediaInformation(MediaInformationEventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _commandGetMediaInformation.ExecuteNewCommand(new Parameters.GetMediaInformationParameters { Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// request.MediaInformation.Uid must be non-null; the worker compares it, ignoring case,
        /// against the card in the reader.
        /// </summary>
        public void GetMediaInformationExtended(IMediaInformationRequest request, MediaInformationExtendedEventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _commandGetMediaInformationExtended.ExecuteNewCommand(new Parameters.GetMediaInformationExtendedParameters { Request = request, Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// The results replace the caller's lists in the callback: the callback receives new lists
        /// that hold only items that were processed or were completed with an error status.
        /// </summary>
        public void UpdateMedia(IMediaInformation mediaInformation, IMediaDataList mediasData, IMediaStructureList mediasStructure, UpdateMediaEventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _commandUpdateMedia.ExecuteNewCommand(new Parameters.UpdateMediaParameters { MediaInformation = mediaInformation, MediasData = mediasData, MediasStructure = mediasStructure, Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// The worker only acts when the authenticated card in the reader has the UID in
        /// mediaInformation.
        /// </summary>
        public void AddSecurityMedia(IMediaInformation mediaInformation, EventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _commandAddSecurityMedia.ExecuteNewCommand(new Parameters.AddSecurityMediaParameters { MediaInformation = mediaInformation, Callback = callback, ExceptionCallback = exceptionCallback });
        }

        /// <summary>
        /// Queries the device manager directly, without a media session or a check of the
        /// connection intent.
        /// </summary>
        public void GetReaderInformation(ReaderInformationEventHandler callback, ExceptionEventHandler exceptionCallback)
        {
            _commandGetReaderInformation.ExecuteNewCommand(new Parameters.GetReaderInformationParameters { Callback = callback, ExceptionCallback = exceptionCallback });
        }

        public IReaderSdkInformation SdkInformation
        {
            get 
            {
                // Throws until Init has created a device manager.
                if (_deviceManager == null) 
                    throw new NotInitializedException("CardReader is not initialized");
                return _deviceManager.GetReaderSdkInformation(); 
            }
        }

        /// <summary>
        /// Every callback requires exactly one parameter of exactly the expected type; a derived
        /// type also fails the GetType comparison.
        /// </summary>
        private void InitCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.InitParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.InitParameters)e.Parameter[0];

            // A stored Exception means failure: ExceptionCallback is invoked and the success
            // callback is skipped.
            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    // Unlike the other callbacks, Init marshals both outcomes through
                    // SynchronizeThread instead of calling the caller on the command's thread.
                    SynchronizeThread.ExecuteInThread((s, param) => parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception }), this, null);
                }
                return;
            }

            if (parameters.Callback != null)
            {
                SynchronizeThread.ExecuteInThread((s, param) => parameters.Callback(this, new System.EventArgs()), this, null);
            }
        }

        /// <summary>
        /// Workers that only change State (port, security, communication or firmware errors) leave
        /// Exception null, so this callback reports success; the failure then shows only through
        /// ReaderState and ReaderStateChanged.
        /// </summary>
        private void OpenCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.OpenParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.OpenParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                parameters.Callback(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Same pattern as OpenCallback; an intent overtaken by a later Open also ends here as
        /// success.
        /// </summary>
        private void CloseCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.CloseParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.CloseParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                parameters.Callback(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// MediaInformation is whatever the worker stored and is null if the worker returned early,
        /// for example while the reader is meant to be closed.
        /// </summary>
        private void GetMediaInformationCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.GetMediaInformationParameters))
                throw new ArgumentException("e.Parameter");

            var parameters = (Parameters.GetMediaInformationParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                parameters.Callback(this, new MediaInformationEventArgs { MediaInformation = parameters.MediaInformation });
            }
        }

        /// <summary>
        /// Data is never null for the caller; if the worker set nothing, an empty ParameterList
        /// takes its place.
        /// </summary>
        private void GetMediaInformationExtendedCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.GetMediaInformationExtendedParameters))
                throw new ArgumentException("e.Parameter");

            var parameters = (Parameters.GetMediaInformationExtendedParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                // Request is echoed back so the caller can match the data to its own query.
                parameters.Callback(this, new MediaInformationExtendedEventArgs { Data = parameters.Data ?? new ParameterList(), Request = parameters.Request });
            }
        }

        /// <summary>
        /// The caller receives the session's media information and the result lists, not the
        /// objects it passed to UpdateMedia.
        /// </summary>
        private void UpdateMediaCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.UpdateMediaParameters))
                throw new ArgumentException("e.Parameter");

            var parameters = (Parameters.UpdateMediaParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                parameters.Callback(this, new UpdateMediaEventArgs { MediaInformation = parameters.MediaInformation, MediaDatas = parameters.MediasData, MediaStructures = parameters.MediasStructure });
            }
        }

        /// <summary>
        /// Returns the reader information the worker fetched, or null if it never assigned any.
        /// </summary>
        private void GetReaderInformationCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.GetReaderInformationParameters))
                throw new ArgumentException("e.Parameter");

            var parameters = (Parameters.GetReaderInformationParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                parameters.Callback(this, new ReaderInformationEventArgs { ReaderInformation = parameters.ReaderInformation });
            }
        }

        /// <summary>
        /// Reports a plain success or the stored Exception, including the "No valid media" case.
        /// </summary>
        private void AddSecurityMediaCallback(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.AddSecurityMediaParameters))
                throw new ArgumentException("e.Parameter");

            var parameters = (Parameters.AddSecurityMediaParameters)e.Parameter[0];

            if (parameters.Exception != null)
            {
                if (parameters.ExceptionCallback != null)
                {
                    parameters.ExceptionCallback(this, new ExceptionEventArgs { Exception = parameters.Exception });
                }
                return;
            }

            if (parameters.Callback != null)
            {
                parameters.Callback(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Maps the current state to a schedule for the two self-running commands. Open-like states
        /// poll media continuously, a port that cannot be opened is retried with a delay, and a
        /// silent reader is polled with a delay.
        /// </summary>
        private void UpdateCommandState()
        {
            switch (State)
            {
                // With the reader usable, further opens are left to the caller and media is polled
                // on every cycle.
                case StateOfCardReader.Open:
                case StateOfCardReader.NoCard:
                case StateOfCardReader.CardPresent:
                case StateOfCardReader.CardNotAuthenticate:
                    _commandOpen.SetState(DeviceCommandState.Manual);
                    _commandGetMediaInformation.SetState(DeviceCommandState.Always);
                    break;
                // Keeps retrying the open with argument 500 and stops polling media until the port
                // opens.
                case StateOfCardReader.CannotOpenPort:
                    _commandOpen.SetState(DeviceCommandState.Delayed, 500);
                    _commandGetMediaInformation.SetState(DeviceCommandState.Manual);
                    break;
                // The port is open but the reader does not answer, so media polling continues at
                // the slower delayed rate.
                case StateOfCardReader.NotResponding:
                    _commandOpen.SetState(DeviceCommandState.Manual);
                    _commandGetMediaInformation.SetState(DeviceCommandState.Delayed, 500);
                    break;
                // Error leaves both commands on whatever schedule they already have.
                case StateOfCardReader.Error:
                    break;
                // Any other state, such as NotInit, Close or a driver problem, stops both
                // self-running commands.
                default:
                    _commandOpen.SetState(DeviceCommandState.Manual);
                    _commandGetMediaInformation.SetState(DeviceCommandState.Manual);
                    break;
            }
        }

        /// <summary>
        /// On success the reader moves to Close. A missing configuration or a factory that returns
        /// null gives ConfigurationException and NotInit. Driver exceptions map to their own
        /// states, and any other exception leaves State unchanged.
        /// </summary>
        private void CommandInit(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.InitParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.InitParameters)e.Parameter[0];

            try
            {
                var configuration = parameters.ReaderDeviceConfiguration;

                // The configuration is stored only once a device manager exists, so a failed Init
                // keeps the previous configuration.
                if (configuration != null)
                {
                    _deviceManager = _deviceManagerFactory.Create(configuration.LoggingService);
                    if (_deviceManager != null)
                    {
                        _readerDeviceConfiguration = configuration;
                        _deviceManager.Init(configuration);
                        State = StateOfCardReader.Close;
                        return;
                    }
                }
                
                // Reached both for a null configuration and for a factory that returned no
                // manager.
                parameters.Exception = new ConfigurationException("No valid device manager");
                State = StateOfCardReader.NotInit;
            }
            catch (DriverNotInstalledException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                // An unexpected error is reported to the caller but does not change State.
                parameters.Exception = ex;
            }
        }

        /// <summary>
        /// On success State becomes Open, which starts media polling through UpdateCommandState.
        /// </summary>
        private void CommandOpen(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.OpenParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.OpenParameters)e.Parameter[0];

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();
                // A Close requested after this Open was queued wins, and the open is skipped
                // without any error.
                if (!_connectionStateOrder)
                    return;

                _deviceManager.ReaderOpen();
                State = StateOfCardReader.Open;
            }
            catch (NotInitializedException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
            }
            catch (CannotOpenPortException)
            {
                // No Exception is stored here; setting CannotOpenPort schedules delayed retries of
                // this same worker instead.
                State = StateOfCardReader.CannotOpenPort;
            }
            catch (SecurityReaderException)
            {
                State = StateOfCardReader.SecurityReaderAccess;
            }
            catch (CommunicationException)
            {
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException)
            {
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                parameters.Exception = ex;
            }
        }

        /// <summary>
        /// Mirrors CommandOpen but only runs while the intent is closed. A port that cannot be
        /// opened counts as already closed, and the driver errors change State without being
        /// reported to the caller.
        /// </summary>
        private void CommandClose(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.CloseParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.CloseParameters)e.Parameter[0];

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();
                // An Open requested after this Close was queued wins, so the reader stays open.
                if (_connectionStateOrder)
                    return;

                _deviceManager.ReaderClose();
                State = StateOfCardReader.Close;
            }
            catch (NotInitializedException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
            }
            catch (CannotOpenPortException)
            {
                // Failing to reach the port during close still leaves the reader in the Close
                // state.
                State = StateOfCardReader.Close;
            }
            catch (SecurityReaderException)
            {
                State = StateOfCardReader.SecurityReaderAccess;
            }
            catch (CommunicationException)
            {
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException)
            {
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException)
            {
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException)
            {
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                parameters.Exception = ex;
            }
        }

        /// <summary>
        /// Polls the reader once: it opens a session, turns the read into a state through
        /// SendCardUpdateEvent and closes the session. Runs that carry no parameter object still
        /// update state and media events; they just have nowhere to store a result or error.
        /// </summary>
        private void CommandGetMediaInformation(object sender, CommandEventArgs e)
        {
            // This guard only rejects a parameter array whose length is not 1 and whose first
            // entry is of another type.
            if (e != null && e.Parameter != null && e.Parameter.Length != 1 && e.Parameter[0].GetType() != typeof(Parameters.GetMediaInformationParameters))
                throw new ArgumentException("e.Parameter");

            // Starts as an empty UID so that the catch blocks below can report "no card" when the
            // session never returned media.
            IMediaInformation readerMediaInformation = new MediaInformation(string.Empty, string.Empty, false, new ParameterList(), null);

            // parameters is null when e, its Parameter array or the first entry is null; every
            // later write to it is checked for that.
            var parameters = (e != null && e.Parameter != null && e.Parameter[0] != null ? (Parameters.GetMediaInformationParameters)e.Parameter[0] : null);

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();
                // While the reader is meant to be closed, polling does nothing.
                if (!_connectionStateOrder)
                    return;

                // No UID is passed, unlike the update and extended workers, which pass the UID
                // they expect.
                readerMediaInformation = _deviceManager.ReaderStartSession(null);
                
                // SendCardUpdateEvent may keep the previous card state during its debounce
                // windows, so State can differ from what this single read shows.
                State = SendCardUpdateEvent(readerMediaInformation);
                if (parameters != null)
                    parameters.MediaInformation = readerMediaInformation;

                // Reached only when nothing above threw.
                _deviceManager.ReaderFinishSession();
            }
            catch (NotInitializedException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
                // The return value is ignored here, but the call still updates the remembered
                // media and may raise MediaStateChanged for a removal.
                SendCardUpdateEvent(readerMediaInformation);
            }
            catch (PortIsClosedException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                // Only counts as CannotOpenPort while the caller still wants the reader open; a
                // port closed by a Close request does not become an error state.
                if (_connectionStateOrder)
                    State = StateOfCardReader.CannotOpenPort;
                SendCardUpdateEvent(readerMediaInformation);
            }
            catch (SecurityReaderException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.SecurityReaderAccess;
            }
            catch (CommunicationException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
            }
        }

        /// <summary>
        /// Fetches extra data for one card. It proceeds only when the session reports a non-empty,
        /// authenticated UID equal, ignoring case, to the requested one.
        /// </summary>
        private void CommandGetMediaInformationExtended(object sender, CommandEventArgs e)
        {
            if (e != null && e.Parameter != null && e.Parameter.Length != 1 && e.Parameter[0].GetType() != typeof(Parameters.GetMediaInformationExtendedParameters))
                throw new ArgumentException("e.Parameter");
            // Without a parameter object there is no request to serve, so the worker returns
            // silently.
            if (e == null || e.Parameter == null || e.Parameter[0] == null)
                return;
            var parameters = (Parameters.GetMediaInformationExtendedParameters)e.Parameter[0];

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();
                if (!_connectionStateOrder)
                    return;

                // The requested UID is passed to the session and checked again below.
                var updateMediaInformation = _deviceManager.ReaderStartSession(parameters.Request.MediaInformation.Uid);
                // On a mismatch, CommunicationException is only stored and not thrown, so the
                // catch block is skipped and State does not become NotResponding.
                if (updateMediaInformation.Uid.Length != 0 && updateMediaInformation.Uid.ToUpper() == parameters.Request.MediaInformation.Uid.ToUpper() && updateMediaInformation.Authenticate)
                {
                    State = SendCardUpdateEvent(updateMediaInformation);
                    parameters.Data = _deviceManager.GetMediaInformationExtended(parameters.Request);
                    _deviceManager.ReaderFinishSession();
                }
                else
                    parameters.Exception = new CommunicationException();
            }
            catch (NotInitializedException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
            }
            catch (PortIsClosedException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                if (_connectionStateOrder)
                    State = StateOfCardReader.CannotOpenPort;
            }
            catch (SecurityReaderException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.SecurityReaderAccess;
            }
            catch (CommunicationException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                if (parameters != null)
                    parameters.Exception = ex;
            }
        }

        /// <summary>
        /// Turns one read into a reader state while hiding short-lived changes. An unauthenticated
        /// card in an empty reader must persist for 100 TickCount milliseconds before it is
        /// reported, and a read that loses authentication or the card keeps the previous state
        /// until MediaRemoveTimeout has passed since the last accepted read. Needs Open to have set
        /// _lastMediaInformation and Init to have stored the configuration.
        /// </summary>
        private StateOfCardReader SendCardUpdateEvent(IMediaInformation mediaInformation)
        {
            if (mediaInformation == null) throw new ArgumentNullException("mediaInformation");

            // An empty reader that stays empty is answered at once, without touching either tick.
            if (_lastMediaInformation.Uid == string.Empty && mediaInformation.Uid == string.Empty)
                return StateOfCardReader.NoCard;

            var nowTick = Environment.TickCount;

            // The first unauthenticated sighting after an empty reader is held back. For example,
            // a sighting at tick 5000 stores 5000 and answers NoCard.
            if (_lastMediaInformation.Uid == string.Empty && mediaInformation.Uid != string.Empty && !mediaInformation.Authenticate)
            {
                if (_lastUnauthenticateTick == 0)
                {
                    _lastUnauthenticateTick = nowTick;
                    return StateOfCardReader.NoCard;
                }

                // Window end for the unauthenticated hold: 5000 + 100 = 5100.
                int lastUnauthenticateTickEndCheck = _lastUnauthenticateTick + 100;
                // True exactly when nowTick lies strictly between the stored tick and the window
                // end on the wrapping int circle. With no wrap it reduces to 5000 < now < 5100, so
                // a read at 5050 still answers NoCard and a read at 5150 falls through. When the
                // end has wrapped past int.MaxValue, the extra clauses accept ticks on either side
                // of the wrap.
                if ((_lastUnauthenticateTick < nowTick || lastUnauthenticateTickEndCheck < _lastUnauthenticateTick)
                    && (nowTick < lastUnauthenticateTickEndCheck || _lastUnauthenticateTick < nowTick)
                    && (nowTick < lastUnauthenticateTickEndCheck || lastUnauthenticateTickEndCheck < _lastUnauthenticateTick))
                    return StateOfCardReader.NoCard;
            }
            // Any read that gets this far ends a pending unauthenticated sighting, so the next one
            // starts a fresh 100 ms wait.
            _lastUnauthenticateTick = 0;


            // Removal window end, measured from the last accepted read and not from the first
            // failed one.
            var tickEnd = _lastUidTick + _readerDeviceConfiguration.MediaRemoveTimeout;
            // Applies when a card was known and this read is unauthenticated or empty. The hold
            // covers losing authentication and a change to a different unauthenticated UID, but
            // not the same unauthenticated card read again.
            if (_lastMediaInformation.Uid != string.Empty && !mediaInformation.Authenticate)
            {
                if (_lastMediaInformation.Authenticate || (!_lastMediaInformation.Authenticate && _lastMediaInformation.Uid != mediaInformation.Uid))
                {
                    // Same wrapping interval test as above. For example, with MediaRemoveTimeout
                    // 1000 and the last accepted read at 20000, an empty read at 20400 keeps
                    // CardPresent, while one at 21200 falls through and reports NoCard. Neither
                    // the tick nor the remembered media changes while the hold lasts.
                    if ((_lastUidTick < nowTick || tickEnd < _lastUidTick)
                        && (nowTick < tickEnd || _lastUidTick < nowTick)
                        && (nowTick < tickEnd || tickEnd < _lastUidTick))
                    {
                        return _lastMediaInformation.Authenticate ?
                            StateOfCardReader.CardPresent :
                            StateOfCardReader.CardNotAuthenticate;
                    }
                }
            }

            // The read is accepted here, which restarts the removal window; TickCount is read
            // afresh rather than reusing nowTick.
            _lastUidTick = Environment.TickCount;
            // Same UID and the same authentication count as no change, so the object is refreshed
            // without raising MediaStateChanged.
            if (_lastMediaInformation.Uid == mediaInformation.Uid && _lastMediaInformation.Authenticate == mediaInformation.Authenticate)
            {
                _lastMediaInformation = mediaInformation;
                return mediaInformation.Uid == string.Empty ? StateOfCardReader.NoCard :
                    (!mediaInformation.Authenticate ? StateOfCardReader.CardNotAuthenticate : StateOfCardReader.CardPresent);
            }

            // A real change: the new media is remembered before the event is queued, so a
            // reentrant read compares against it.
            _lastMediaInformation = mediaInformation;
            if (MediaStateChanged != null)
            {
                // The state and media are captured now, so the queued event describes this change
                // even if later reads replace _lastMediaInformation.
                var newMediaState = mediaInformation.Uid == string.Empty ? MediaState.NoMedia : MediaState.MediaPresent;
                SynchronizeThread.ExecuteInThread((sender, param) =>
                {
                    if (MediaStateChanged != null)
                        MediaStateChanged(this, new MediaStateChangedEventArgs { MediaInformation = mediaInformation, MediaState = newMediaState });
                }, this, null);
            }

            // Empty UID gives NoCard; otherwise the authentication flag decides between
            // CardNotAuthenticate and CardPresent.
            return mediaInformation.Uid == string.Empty ? StateOfCardReader.NoCard :
                (!mediaInformation.Authenticate ? StateOfCardReader.CardNotAuthenticate : StateOfCardReader.CardPresent);
        }

        /// <summary>
        /// Runs one media session for a card. Structure changes go first (all deletes, then adds,
        /// then executes), followed by all data reads and then all writes, each in list order.
        /// Every outcome is collected into new result lists that replace the ones in parameters at
        /// the end. Unlike polling, it does not check the connection intent.
        /// </summary>
        private void CommandUpdateMedia(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.UpdateMediaParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.UpdateMediaParameters)e.Parameter[0];

            // The caller's MediaInformation must be non-null; it is read before the try, so a null
            // here escapes the worker.
            var uid = parameters.MediaInformation.Uid;
            var mediasStructure = parameters.MediasStructure;
            var mediasData = parameters.MediasData;
            // An empty UID stands in for the session media if the session never starts, both for
            // the catch blocks and for the final write-back.
            IMediaInformation updateMediaInformation = new MediaInformation(string.Empty, string.Empty, false, new ParameterList(), null);

            var resultMediaList = new MediaDataList();
            var resultMediaStructureList = new MediaStructureList();

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();

                // The expected UID is passed to the session and then checked, ignoring case,
                // together with authentication.
                updateMediaInformation = _deviceManager.ReaderStartSession(uid);
                // Actions other than Delete, Add, Execute, Read and Write are never sent to the
                // device manager and, when the session succeeds, do not appear in the results.
                if (updateMediaInformation.Uid.Length != 0 && updateMediaInformation.Uid.ToUpper() == uid.ToUpper() && updateMediaInformation.Authenticate)
                {
                    State = SendCardUpdateEvent(updateMediaInformation);
                    // Each pass walks the whole structure list, so a request list holding Add then
                    // Delete is still carried out as Delete then Add.
                    for (int i = 0; i < mediasStructure.Count; i++)
                    {
                        var mediaStructure = mediasStructure[i];
                        if (mediaStructure.Action == MediaStructureAction.Delete)
                        {
                            resultMediaStructureList.Add(_deviceManager.UpdateStructure(mediaStructure));
                        }
                    }
                    for (int i = 0; i < mediasStructure.Count; i++)
                    {
                        var mediaStructure = mediasStructure[i];
                        if (mediaStructure.Action == MediaStructureAction.Add)
                        {
                            resultMediaStructureList.Add(_deviceManager.UpdateStructure(mediaStructure));
                        }
                    }
                    for (int i = 0; i < mediasStructure.Count; i++)
                    {
                        var mediaStructure = mediasStructure[i];
                        if (mediaStructure.Action == MediaStructureAction.Execute)
                        {
                            resultMediaStructureList.Add(_deviceManager.UpdateStructure(mediaStructure));
                        }
                    }
                    // Reads come before writes across the whole data list, whatever order the
                    // caller used.
                    for (int i = 0; i < mediasData.Count; i++)
                    {
                        var mediaData = mediasData[i];
                        if (mediaData.Action == MediaAction.Read)
                        {
                            resultMediaList.Add(_deviceManager.ReaderReadData(mediaData));
                        }
                    }
                    for (int i = 0; i < mediasData.Count; i++)
                    {
                        var mediaData = mediasData[i];
                        if (mediaData.Action == MediaAction.Write)
                        {
                            resultMediaList.Add(_deviceManager.ReaderWriteData(mediaData));
                        }
                    }
                }
                else
                {
                    // The wrong card or an unauthenticated card marks every requested item
                    // CommunicationError without raising an exception, so the callback reports
                    // success with those statuses.
                    CompleteMediasData(mediasData, ref resultMediaList, MediaActionStatus.CommunicationError);
                    CompleteMediasStructure(mediasStructure, ref resultMediaStructureList, MediaActionStatus.CommunicationError);
                }
                // Also runs after the mismatch branch, but not when an exception was thrown above.
                _deviceManager.ReaderFinishSession();
            }
            catch (NotInitializedException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
                // Records the loss of the card (or its absence) from whatever the session
                // returned, which may raise MediaStateChanged.
                SendCardUpdateEvent(updateMediaInformation);
            }
            catch (PortIsClosedException ex)
            {
                parameters.Exception = ex;
                if (_connectionStateOrder)
                    State = StateOfCardReader.CannotOpenPort;
                SendCardUpdateEvent(updateMediaInformation);
            }
            catch (SecurityReaderException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.SecurityReaderAccess;
            }
            catch (CommunicationException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (ReadCardException)
            {
                // A failed card read or write is not reported as an exception. The items already
                // done keep their own results, and every item without a result is added with
                // CommunicationError.
                CompleteMediasData(mediasData, ref resultMediaList, MediaActionStatus.CommunicationError);
                CompleteMediasStructure(mediasStructure, ref resultMediaStructureList, MediaActionStatus.CommunicationError);
            }
            catch (WriteCardException)
            {
                CompleteMediasData(mediasData, ref resultMediaList, MediaActionStatus.CommunicationError);
                CompleteMediasStructure(mediasStructure, ref resultMediaStructureList, MediaActionStatus.CommunicationError);
            }
            catch (Exception ex)
            {
                parameters.Exception = ex;
            }
            // Always runs, whatever the outcome, so the callback sees the session media and result
            // lists even on failure.
            parameters.MediaInformation = updateMediaInformation;
            parameters.MediasData = resultMediaList;
            parameters.MediasStructure = resultMediaStructureList;
        }

        /// <summary>
        /// Adds a copy, with the given status, of each requested item whose Name has no entry in
        /// the results yet. For example, with requests A, B and C where only A succeeded before a
        /// read failed, B and C are appended as CommunicationError and A keeps its own result.
        /// </summary>
        private static void CompleteMediasData(IMediaDataList mediasData, ref MediaDataList resultMediaList, MediaActionStatus actionStatus)
        {
            for (int i = 0; i < mediasData.Count; i++)
            {
                bool found = false;
                // Items are matched by Name only, so two requests sharing a name both count as
                // done once either has a result.
                for (int j = 0; j < resultMediaList.Count; j++)
                    if (mediasData[i].Name == resultMediaList[j].Name)
                    {
                        found = true;
                        break;
                    }
                if (!found)
                    resultMediaList.Add(new MediaData.MediaData
                    {
                        Action = mediasData[i].Action,
                        Name = mediasData[i].Name,
                        MediaTypeDatas = mediasData[i].MediaTypeDatas,
                        Status = actionStatus,
                        Value = mediasData[i].Value
                    });
            }
        }

        /// <summary>
        /// The structure twin of CompleteMediasData, with the same Name matching, keeping Name,
        /// Action and MediaTypeStructures and setting the given status.
        /// </summary>
        private static void CompleteMediasStructure(IMediaStructureList mediasStructure, ref MediaStructureList resultMediaStructureList, MediaActionStatus actionStatus)
        {
            for (int i = 0; i < mediasStructure.Count; i++)
            {
                bool found = false;
                for (int j = 0; j < resultMediaStructureList.Count; j++)
                    if (mediasStructure[i].Name == resultMediaStructureList[j].Name)
                    {
                        found = true;
                        break;
                    }
                if (!found)
                    resultMediaStructureList.Add(new MediaData.MediaStructure(mediasStructure[i].Name, mediasStructure[i].Action, mediasStructure[i].MediaTypeStructures, actionStatus));
            }
        }

        /// <summary>
        /// Asks the device manager to add security media to the authenticated card whose UID
        /// matches the request, ignoring case.
        /// </summary>
        private void CommandAddSecurityMedia(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.AddSecurityMediaParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.AddSecurityMediaParameters)e.Parameter[0];

            var uid = parameters.MediaInformation.Uid;
            IMediaInformation updateMediaInformation = new MediaInformation(string.Empty, string.Empty, false, new ParameterList(), null);

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();

                updateMediaInformation = _deviceManager.ReaderStartSession(uid);
                // The UID in mediaInformation must be non-null; it is read before the try.
                if (updateMediaInformation.Uid.Length != 0 && updateMediaInformation.Uid.ToUpper() == uid.ToUpper() && updateMediaInformation.Authenticate)
                {
                    State = SendCardUpdateEvent(updateMediaInformation);
                    _deviceManager.AddSecurityMedia();
                }
                else
                {
                    // This generic exception lands in the final catch, so it is reported to the
                    // caller and State stays unchanged.
                    throw new Exception("No valid media");
                }

                _deviceManager.ReaderFinishSession();
            }
            catch (NotInitializedException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
                SendCardUpdateEvent(updateMediaInformation);
            }
            catch (PortIsClosedException ex)
            {
                parameters.Exception = ex;
                if (_connectionStateOrder)
                    State = StateOfCardReader.CannotOpenPort;
                SendCardUpdateEvent(updateMediaInformation);
            }
            catch (SecurityReaderException ex)
            {
                // Unlike the other workers, a security error here is reported without changing
                // State.
                parameters.Exception = ex;
            }
            catch (CommunicationException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                parameters.Exception = ex;
            }
        }

        /// <summary>
        /// Translates a state into a category and a localized message. The State setter calls it
        /// for both the old and the new state, so overriding it also changes when
        /// ReaderTypeOfStateChanged fires.
        /// </summary>
        public virtual IReaderState GetStateDetail(StateOfCardReader state)
        {
            var readerState = new Commons.ReaderState.ReaderState { State = state };
            switch (state)
            {
                case StateOfCardReader.NotInit:
                    readerState.TypeOfState = StateOfCardReaderType.Deactivate;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_NOT_INIT;
                    break;
                case StateOfCardReader.Close:
                    readerState.TypeOfState = StateOfCardReaderType.Deactivate;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_CLOSE;
                    break;
                case StateOfCardReader.Open:
                    readerState.TypeOfState = StateOfCardReaderType.Activate;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_OPEN;
                    break;
                case StateOfCardReader.NoCard:
                    readerState.TypeOfState = StateOfCardReaderType.Activate;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_NO_CARD;
                    break;
                case StateOfCardReader.CardPresent:
                    readerState.TypeOfState = StateOfCardReaderType.Activate;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_CARD_PRESENT;
                    break;
                case StateOfCardReader.CardNotAuthenticate:
                    readerState.TypeOfState = StateOfCardReaderType.Activate;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_CARD_NOT_AUTHENTICATE;
                    break;
                case StateOfCardReader.NotResponding:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_NOT_RESPONDING;
                    break;
                case StateOfCardReader.CannotOpenPort:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_CANNOT_OPEN_PORT;
                    break;
                case StateOfCardReader.DriverNotInstalled:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_DRIVER_NOT_INSTALLED;
                    break;
                case StateOfCardReader.SecurityReaderAccess:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_SECURITY_ERROR;
                    break;
                case StateOfCardReader.FirmwareObsolete:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_FIRMWARE_OBSOLETE;
                    break;
                case StateOfCardReader.DriverObsolete:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_DRIVER_OBSOLETE;
                    break;
                case StateOfCardReader.Error:
                    readerState.TypeOfState = StateOfCardReaderType.Error;
                    readerState.Message = ResourcesStringsAdapter.CARD_READER_ERROR;
                    break;
                default:
                    // Values not listed above are grouped by hundreds, with integer division
                    // truncating toward zero: 150 gives 1 and Activate, 42 and -50 give 0 and
                    // Deactivate, and -150 gives -1 and Error.
                    switch ((int)state / 100)
                    {
                        case 0:
                            readerState.TypeOfState = StateOfCardReaderType.Deactivate;
                            break;
                        case 1:
                            readerState.TypeOfState = StateOfCardReaderType.Activate;
                            break;
                        default:
                            readerState.TypeOfState = StateOfCardReaderType.Error;
                            break;
                    }
                    // The message embeds the raw numeric value of the unknown state.
                    readerState.Message = StringUtility.Format(ResourcesStringsAdapter.CARD_READER_UNKNOW, (int)state);
                    break;
            }
            return readerState;
        }

        /// <summary>
        /// Reads reader information straight from the device manager. The only failure that State
        /// ignores is one outside the listed exception types, which is just stored for the caller.
        /// </summary>
        private void CommandGetReaderInformation(object sender, CommandEventArgs e)
        {
            if (e == null || e.Parameter == null || e.Parameter.Length != 1 || e.Parameter[0].GetType() != typeof(Parameters.GetReaderInformationParameters))
                throw new ArgumentException("e.Parameter");
            var parameters = (Parameters.GetReaderInformationParameters)e.Parameter[0];

            try
            {
                if (_deviceManager == null)
                    throw new NotInitializedException();

                parameters.ReaderInformation = _deviceManager.GetReaderInformation();
            }
            catch (NotInitializedException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotInit;
            }
            catch (PortIsClosedException ex)
            {
                parameters.Exception = ex;
                // As in polling, a closed port becomes CannotOpenPort only while the caller still
                // wants the reader open.
                if (_connectionStateOrder)
                    State = StateOfCardReader.CannotOpenPort;
            }
            catch (SecurityReaderException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.SecurityReaderAccess;
            }
            catch (CommunicationException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.NotResponding;
            }
            catch (FirmwareObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.FirmwareObsolete;
            }
            catch (DriverNotInstalledException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverNotInstalled;
            }
            catch (DriverObsoleteException ex)
            {
                parameters.Exception = ex;
                State = StateOfCardReader.DriverObsolete;
            }
            catch (Exception ex)
            {
                parameters.Exception = ex;
            }
        }
    }
}
