/*
 * Coordinates one or more card reader devices of one port type behind a single manager, finding
 * the device that activates and routing media and reader-information calls to it. Init builds one
 * device per configuration and subscribes to its events, and Open then either reuses the reader
 * already marked valid or probes each device in turn until one reports an Activate state.
 * Per-device states feed UpdateReaderState, which merges them, according to the current detection
 * phase and a fixed priority list, into the single ReaderState that callers observe. Most members
 * take the instance lock, and every operation reports back through callbacks, not return values.
 */
using Quarevia.SDK.Commons.Utils;
using System;
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.CardReader.Contracts.CardReaderDevice;
using Quarevia.SDK.CardReader.Manager.Utils;
using Quarevia.SDK.CardReader.Manager.Resources;
using Quarevia.SDK.CardReader.Manager.ReaderState;
using Quarevia.SDK.CardReader.Manager.CardReaderDevice.Factories;
using Quarevia.SDK.CardReader.Manager.MediaData.Wrapper;
using Quarevia.SDK.CardReader.Manager.EventArgs;
using Quarevia.SDK.CardReader.Manager.EventArgs.Wrapper;
using Quarevia.SDK.CardReader.Manager.MediaInformation.Wrapper;
using Quarevia.SDK.CardReader.Manager.MediaData;
using Quarevia.SDK.CardReader.Manager.ReaderData;
using Quarevia.SDK.CardReader.Manager.ReaderData.Wrapper;
using Quarevia.SDK.CardReader.Manager.ReaderState.Wrapper;
using Quarevia.SDK.CardReader.Manager.ReaderValue;
using Quarevia.SDK.CardReader.Contracts.Exceptions;

namespace Quarevia.SDK.CardReader.Manager
{
	internal class CardReaderManager : ICardReaderManager
	{
		/// <summary>
		/// Detection phase of the manager as a whole, kept apart from the per-device reader states;
		/// it decides how UpdateReaderState merges them.
		/// </summary>
		private enum CardReaderManagerState
		{
			NotInit,
			Close,
			Closing,
			DetectionInProgress,
			FoundValidReader
		};

		#region Fields

		/// <summary>
		/// True during the first probing pass of Open; while set, UpdateReaderState leaves
		/// ReaderState alone in the DetectionInProgress phase. TestNextReader clears it when the
		/// last configuration is reached.
		/// </summary>
		private bool _firstDetectionInProgress;
		private CardReaderManagerState _detectionState;
		/// <summary>
		/// Ignores a repeated value, and once FoundValidReader is reached it accepts only NotInit,
		/// which Init sets. For example, Close setting Closing after a reader was found leaves
		/// FoundValidReader in place, so UpdateReaderState keeps mirroring the valid reader's own
		/// state.
		/// </summary>
		private CardReaderManagerState DetectionState
		{
			get { return _detectionState; }
			set
			{
				if (value == _detectionState ||
					(_detectionState == CardReaderManagerState.FoundValidReader && 
					value != CardReaderManagerState.NotInit))
				{
					return;
				}

				_detectionState = value;
			}
		}

		/// <summary>
		/// Order used by GetMostPriorityState: a state earlier in this list wins over a later one.
		/// </summary>
		private readonly ManagerStateOfCardReaderList _statePriorityList;
		/// <summary>
		/// One entry per configuration, in the order Init received them; it pairs each device with
		/// its configuration, last reported state and Valid flag. _numTestConfiguration indexes
		/// into it.
		/// </summary>
		private readonly CardReaderValueList _cardReaderValues = new CardReaderValueList();
		/// <summary>
		/// Passed to ReaderConfigurationWrapper.Convert when each device is initialised.
		/// </summary>
		private readonly IAccessFactory _accessFactory;
		/// <summary>
		/// Starts as a NotInit state, so the setter's comparison with _readerState.State has a
		/// value to compare against from the start.
		/// </summary>
		private ManagerReaderState _readerState = NotInitState;
		/// <summary>
		/// The setter drops null values and values whose State equals the current one, so
		/// subscribers see only real changes. ReaderStateChanged fires on every accepted change,
		/// and ReaderTypeOfStateChanged only when the TypeOfState category differs too. Both events
		/// go through SynchronizeThread.ExecuteInThread, and each handler is checked again inside
		/// the delegate because subscribers may detach before it runs.
		/// </summary>
		public ManagerReaderState ReaderState
		{
			get { return _readerState; }
			private set
			{
				lock (this)
				{
					if (value == null || _readerState.State == value.State)
					{
						return;
					}

					_lastReaderState = _readerState;
					_readerState = value;

					if (ReaderTypeOfStateChanged != null)
					{
						if (_lastReaderState == null || _lastReaderState.TypeOfState != _readerState.TypeOfState)
						{
							SynchronizeThread.ExecuteInThread((sender, param) =>
							{
								if (ReaderTypeOfStateChanged != null)
								{
									ReaderTypeOfStateChanged(this, new ManagerReaderTypeOfStateChangedEventArgs
									{
										State = _readerState
									});
								}
							}, this, null);
						}
					}

					if (ReaderStateChanged != null)
					{
						SynchronizeThread.ExecuteInThread((sender, param) =>
						{
							if (ReaderStateChanged != null)
							{
								ReaderStateChanged(this, new ManagerReaderStateChangedEventArgs
								{
									State = _readerState
								});
							}
						}, this, null);
					}
				}
			}
		}
		/// <summary>
		/// The state replaced by the most recent accepted ReaderState change, used to detect a
		/// TypeOfState change.
		/// </summary>
		private ManagerReaderState _lastReaderState;

		/// <summary>
		/// Returns the configuration at _numTestConfiguration, which is the index detection last
		/// probed, or null before any reader exists.
		/// </summary>
		public ManagerReaderConfiguration ReaderConfiguration
		{
			get
			{
				lock (this)
				{
					return _cardReaderValues.Count == 0 ? null : _cardReaderValues[_numTestConfiguration].Configuration;
				}
			}
		}

		/// <summary>
		/// Merges the per-device states into ReaderState according to DetectionState. Callers hold
		/// the lock or run inside device callbacks.
		/// </summary>
		private void UpdateReaderState()
		{
			switch (DetectionState)
			{
				case CardReaderManagerState.FoundValidReader:
					ReaderState = GetValidReader().State;
					break;

				case CardReaderManagerState.NotInit:
					ReaderState = NotInitState;
					break;

				// Reports the first device that is already closed.
				case CardReaderManagerState.Close:
					for (var i = 0; i < _cardReaderValues.Count; i++)
					{
						if (_cardReaderValues[i].State != null &&
							_cardReaderValues[i].State.State == ManagerStateOfCardReader.Close)
						{
							ReaderState = _cardReaderValues[i].State;
							break;
						}
					}
					break;

				// Waits until every device reports Close; a single device in any other state, or
				// with no state yet, leaves ReaderState unchanged. The last device's Close state
				// is then published.
				case CardReaderManagerState.Closing:
					ManagerReaderState closeState = null;
					for (var i = 0; i < _cardReaderValues.Count; i++)
					{
						if (_cardReaderValues[i].State == null ||
							_cardReaderValues[i].State.State != ManagerStateOfCardReader.Close)
						{
							return;
						}

						closeState = _cardReaderValues[i].State;
					}

					if (closeState != null)
					{
						ReaderState = closeState;
					}
					break;

				// After the first pass, waits until every device has reported a state. Any
				// Activate device wins at once; otherwise the states are reduced pairwise by
				// priority. For example, devices in NoCard and Error publish NoCard, since NoCard
				// comes earlier in _statePriorityList.
				case CardReaderManagerState.DetectionInProgress:
					if (_firstDetectionInProgress)
					{
						break;
					}

					for (var i = 0; i < _cardReaderValues.Count; i++)
					{
						if (_cardReaderValues[i].State == null)
						{
							return;
						}
					}
					
					ManagerReaderState readerState = null;
					for (var i = 0; i < _cardReaderValues.Count; i++)
					{
						if (_cardReaderValues[i].State.TypeOfState == ManagerStateOfCardReaderType.Activate)
						{
							ReaderState = _cardReaderValues[i].State;
							return;
						}

						if (readerState == null)
						{
							readerState = _cardReaderValues[i].State;
						}
						else
						{
							readerState = GetMostPriorityState(readerState, _cardReaderValues[i].State);
						}
					}

					ReaderState = readerState;
					break;

				default:
					throw new Exception("DetectionState not valid");
			}
		}

		/// <summary>
		/// Walks the priority list and returns whichever argument matches the earliest entry,
		/// checking state1 first on a tie. It returns null if neither state is listed, and the
		/// ReaderState setter then ignores that null.
		/// </summary>
		private ManagerReaderState GetMostPriorityState(ManagerReaderState state1, ManagerReaderState state2)
		{
			for (var i = 0; i < _statePriorityList.Count; i++)
			{
				if (state1.State == _statePriorityList[i])
				{
					return state1;
				}

				if (state2.State == _statePriorityList[i])
				{
					return state2;
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a new NotInit/Deactivate state on each access.
		/// </summary>
		private static ManagerReaderState NotInitState
		{
			get
			{
				return new ManagerReaderState(ManagerStateOfCardReader.NotInit, ManagerStateOfCardReaderType.Deactivate, ResourcesStringsAdapter.CARD_READER_NOT_INIT);
			}
		}

		/// <summary>
		/// First device flagged Valid, or null while no reader has been selected.
		/// </summary>
		private ICardReaderValue GetValidReader()
		{
			for (var i = 0; i < _cardReaderValues.Count; i++)
			{
				if (_cardReaderValues[i].Valid)
				{
					return _cardReaderValues[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Finds the entry whose device is the same instance as the event sender, by reference. It
		/// returns null for any other sender.
		/// </summary>
		private ICardReaderValue GetReaderValue(object sender)
		{
			if (sender is ICardReaderDevice)
			{
				for (var i = 0; i < _cardReaderValues.Count; i++)
				{
					if (_cardReaderValues[i].CardReaderDevice == sender)
					{
						return _cardReaderValues[i];
					}
				}
			}

			return null;
		}
#endregion //Fields

		#region Commons dependencies

		/// <summary>
		/// Events stay disconnected until Init creates and subscribes the devices.
		/// </summary>
		public CardReaderManager(IAccessFactory accessFactory)
		{
			if (accessFactory == null)
			{
				throw new ArgumentNullException("accessFactory");
			}

			// Ordered from the least to the most severe, so when no device is active the merged
			// state favours the earlier, milder entries.
			_statePriorityList = new ManagerStateOfCardReaderList
			{
					ManagerStateOfCardReader.NotInit,
					ManagerStateOfCardReader.Open,
					ManagerStateOfCardReader.NoCard,
					ManagerStateOfCardReader.CardPresent,
					ManagerStateOfCardReader.CardNotAuthenticate,
					ManagerStateOfCardReader.FirmwareObsolete,
					ManagerStateOfCardReader.CannotOpenPort,
					ManagerStateOfCardReader.SecurityReaderAccess,
					ManagerStateOfCardReader.DriverObsolete,
					ManagerStateOfCardReader.DriverNotInstalled,
					ManagerStateOfCardReader.NotResponding,
					ManagerStateOfCardReader.Error
			};

			_accessFactory = accessFactory;
		}

		#endregion //Commons dependencies

		#region API

		/// <summary>
		/// Rebuilds the device list from scratch. The callback fires once, after every device has
		/// finished initialising. An empty list is rejected with ArgumentNullException, and a
		/// thrown exception, including the mixed-port-type ConfigurationException, is passed to
		/// exceptionCallback rather than propagated.
		/// </summary>
		public void Init(ManagerReaderConfigurationList readerConfigurations, 
			EventHandler callback, 
			ManagerExceptionEventHandler exceptionCallback)
		{
			try
			{
				if (readerConfigurations == null || readerConfigurations.Count < 1)
				{
					throw new ArgumentNullException("readerConfigurations");
				}
				
				// NotInit is the only value the DetectionState setter accepts after
				// FoundValidReader, so this resets any earlier detection result.
				DetectionState = CardReaderManagerState.NotInit;

				//Delete old resources
				for (var i = 0; i < _cardReaderValues.Count; i++)
				{
					// Unsubscribing before closing keeps state events from the discarded devices
					// away from UpdateReaderState.
					_cardReaderValues[i].CardReaderDevice.ReaderStateChanged -= OnReaderStateChanged;
					_cardReaderValues[i].CardReaderDevice.MediaStateChanged -= OnMediaStateChanged;
					_cardReaderValues[i].CardReaderDevice.Close(null, null);
				}
				_cardReaderValues.Clear();

				var factory = new CardReaderDeviceFactory();
				// Shared countdown captured by both completion delegates. With three
				// configurations it goes 3, 2, 1, 0, and only the call that reaches 0 runs the
				// final step.
				var callbackCount = readerConfigurations.Count;
				ManagerExceptionEventArgs callbackException = null;
				var portType = string.Empty;

				for (var i = 0; i < readerConfigurations.Count; i++)
				{
					// Every configuration must share the PortType of the first one.
					if (readerConfigurations[i].PortType != portType && portType != string.Empty)
					{
						throw new ConfigurationException("Cannot use different portType");
					}
					portType = readerConfigurations[i].PortType;

					var cardReader = new CardReaderValue
					{
						CardReaderDevice = factory.Create(readerConfigurations[i].ModelType),
						Configuration = readerConfigurations[i]
					};

					// An unknown model type ends Init through exceptionCallback. Devices created
					// for earlier configurations stay in the list and have already been
					// initialised.
					if (cardReader.CardReaderDevice == null)
					{
						if (exceptionCallback != null)
						{
							exceptionCallback(this, new ManagerExceptionEventArgs
							{
								Exception = new ConfigurationException(readerConfigurations[i].ModelType + " is not a valid model type reader name")
							});
						}
						return;
					}
					_cardReaderValues.Add(cardReader);

					cardReader.CardReaderDevice.ReaderStateChanged += OnReaderStateChanged;
					cardReader.CardReaderDevice.MediaStateChanged += OnMediaStateChanged;

					#region Init callback

					cardReader.CardReaderDevice.Init(
						ReaderConfigurationWrapper.Convert(_accessFactory, readerConfigurations[i]),
						(sender, args) =>
						{
							// The last completion marks the devices closed, refreshes ReaderState,
							// and reports success unless an earlier device recorded an exception.
							if (--callbackCount > 0)
							{
								return;
							}

							DetectionState = CardReaderManagerState.Close;
							UpdateReaderState();

							if (callbackException == null)
							{
								if (callback != null)
								{
									callback(this, args);
								}
							}
							else
							{
								if (exceptionCallback != null)
								{
									exceptionCallback(this, callbackException);
								}
							}
						},
						(sender, args) =>
						{
							// Records the failure before counting down, so a later successful
							// completion still reports this exception instead of calling the
							// success callback.
							callbackException = ExceptionEventArgsWrapper.Convert(args);

							if (--callbackCount > 0)
							{
								return;
							}

							UpdateReaderState();
							if (exceptionCallback != null)
							{
								exceptionCallback(this, callbackException);
							}
						});

					#endregion //Init callback
				}

				// With one configuration there is nothing to probe, so that reader is marked valid
				// at once. The Close state set later by the init callback is then refused by the
				// DetectionState setter.
				if (readerConfigurations.Count == 1)
				{
					_cardReaderValues[0].Valid = true;
					DetectionState = CardReaderManagerState.FoundValidReader;
				}
			}
			catch (Exception ex)
			{
				if (exceptionCallback != null)
				{
					exceptionCallback(this, ExceptionEventArgsWrapper.Convert(new Contracts.EventArgs.ExceptionEventArgs
					{
						Exception = ex
					}));
				}
			}
		}
		
		/// <summary>
		/// Forwards media events only from the selected valid reader and raises them directly while
		/// the lock is held, not through SynchronizeThread.
		/// </summary>
		private void OnMediaStateChanged(object sender, Contracts.EventArgs.MediaStateChangedEventArgs args)
		{
			lock (this)
			{
				if (sender != ReaderSelected)
				{
					return;
				}

				if (MediaStateChanged != null)
				{
					MediaStateChanged(this, MediaStateChangedEventArgsWrapper.Convert(args));
				}
			}
		}

		/// <summary>
		/// Stores the device's converted state in its own entry and then recomputes the merged
		/// ReaderState.
		/// </summary>
		private void OnReaderStateChanged(object sender, Contracts.EventArgs.ReaderStateChangedEventArgs args)
		{
			lock (this)
			{
				GetReaderValue(sender).State = ReaderStateWrapper.Convert(args.State);
				UpdateReaderState();
			}
		}

		/// <summary>
		/// Device of the first entry flagged Valid, or null, in which case Open starts detection.
		/// </summary>
		private ICardReaderDevice ReaderSelected
		{
			get
			{
				for (var i = 0; i < _cardReaderValues.Count; i++)
				{
					if (_cardReaderValues[i].Valid)
					{
						return _cardReaderValues[i].CardReaderDevice;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Callbacks of an Open that is still probing, kept until detection ends; SendOpenCallback
		/// and TestNextReader clear them.
		/// </summary>
		private EventHandler _callbackOpen;
		private ManagerExceptionEventHandler _exceptionCallbackOpen;

		/// <summary>
		/// Once a reader is valid, Open is passed straight to that reader. Otherwise the callbacks
		/// are stored and detection starts at the first configuration, with DetectNewReader(null)
		/// opening it.
		/// </summary>
		public void Open(EventHandler callback, ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count < 1)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}

				var selectedReader = ReaderSelected;
				if (selectedReader != null)
				{
					selectedReader.Open((sender, e) =>
					{
						if (callback != null)
						{
							callback(this, e);
						}
					},
					(sender, e) =>
					{
						if (exceptionCallback != null)
						{
							exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
						}
					});
				}
				else
				{
					_callbackOpen = callback;
					_exceptionCallbackOpen = exceptionCallback;

					_numTestConfiguration = 0;
					DetectionState = CardReaderManagerState.DetectionInProgress;
					_firstDetectionInProgress = true;
					DetectNewReader(null);
				}
			}
		}

		/// <summary>
		/// A null sender starts probing the current configuration. A device sender means its Open
		/// finished, successfully or not, and its ReaderState decides the outcome: Activate selects
		/// it and completes Open, and anything else closes it so the close callbacks go on to
		/// TestNextReader. If the phase is no longer DetectionInProgress, the pending success
		/// callback is delivered instead.
		/// </summary>
		private void DetectNewReader(object sender)
		{
			lock (this)
			{
				if (DetectionState != CardReaderManagerState.DetectionInProgress)
				{
					SendOpenCallback();
					return;
				}

				if (sender == null)
				{
					_cardReaderValues[_numTestConfiguration].CardReaderDevice.Open(OpenCallback, OpenExceptionCallback);
				}
				else
				{
					if (_cardReaderValues[_numTestConfiguration].CardReaderDevice.ReaderState.TypeOfState == Contracts.ReaderState.StateOfCardReaderType.Activate)
					{
						_cardReaderValues[_numTestConfiguration].Valid = true;
						DetectionState = CardReaderManagerState.FoundValidReader;
						SendOpenCallback();
					}
					else
					{
						//If reader state is not activate, close the resource
						_cardReaderValues[_numTestConfiguration].CardReaderDevice.Close(CloseCallback, ExceptionCloseCallback);
					}
				}
			}
		}

		/// <summary>
		/// Clears both stored callbacks before calling the success one, so a reentrant detection
		/// step cannot deliver it twice. Any stored exception callback is dropped without being
		/// called.
		/// </summary>
		private void SendOpenCallback()
		{
			#region Delete callback

			var nextCallback = _callbackOpen;
			_callbackOpen = null;
			_exceptionCallbackOpen = null;

			#endregion //Delete callback

			#region Callback

			if (nextCallback != null)
			{
				nextCallback(this, new System.EventArgs());
			}

			#endregion //Callback
		}

		/// <summary>
		/// Whether a probed device closes normally or with an error, detection moves on to the next
		/// configuration.
		/// </summary>
		private void CloseCallback(object sender, System.EventArgs args)
		{
			TestNextReader();
		}

		private void ExceptionCloseCallback(object sender, Contracts.EventArgs.ExceptionEventArgs args)
		{
			TestNextReader();
		}

		/// <summary>
		/// Moves to the next configuration. With two configurations, index 1 equals Count-1 and so
		/// ends the first pass. If that device also fails, the index reaches 2, wraps to 0, and the
		/// stored outcome is delivered: the recorded open exception if there is one, otherwise
		/// success.
		/// </summary>
		private void TestNextReader()
		{
			lock (this)
			{
				if (DetectionState != CardReaderManagerState.DetectionInProgress)
				{
					SendOpenCallback();
					return;
				}

				_numTestConfiguration++;
				if (_numTestConfiguration == _cardReaderValues.Count - 1)
				{
					_firstDetectionInProgress = false;
				}

				if (_numTestConfiguration >= _cardReaderValues.Count)
				{
					_numTestConfiguration = 0;
					var nextCallback = _callbackOpen;
					var nextExceptionCallback = _exceptionCallbackOpen;
					var nextException = _exceptionOpen;
					_callbackOpen = null;
					_exceptionCallbackOpen = null;
					_exceptionOpen = null;

					if (nextException != null)
					{
						if (nextExceptionCallback != null)
						{
							nextExceptionCallback(this, nextException);
						}
					}
					else
					{
						if (nextCallback != null)
						{
							nextCallback(this, new System.EventArgs());
						}
					}
				}
				_cardReaderValues[_numTestConfiguration].CardReaderDevice.Open(OpenCallback, OpenExceptionCallback);
			}
		}

		/// <summary>
		/// Both open outcomes go through DetectNewReader with the device as sender, so the device's
		/// reported state, not the callback kind, decides whether it is selected. The lock is
		/// reentrant, so the nested lock in DetectNewReader does not block.
		/// </summary>
		private void OpenCallback(object sender, System.EventArgs args)
		{
			lock (this)
			{
				DetectNewReader(sender);
			}
		}

		/// <summary>
		/// Index of the configuration being probed, and afterwards the one used by
		/// ReaderConfiguration, SdkInformation and GetReaderInformation when no reader is valid.
		/// </summary>
		private int _numTestConfiguration;
		/// <summary>
		/// Latest open failure during detection; each failure overwrites the previous one.
		/// </summary>
		private ManagerExceptionEventArgs _exceptionOpen;
		private void OpenExceptionCallback(object sender, Contracts.EventArgs.ExceptionEventArgs args)
		{
			lock (this)
			{
				_exceptionOpen = ExceptionEventArgsWrapper.Convert(args);
				DetectNewReader(sender);
			}
		}

		/// <summary>
		/// Closes every device and completes once, after all of them have answered. Closing makes
		/// UpdateReaderState wait until every device reports Close before publishing that state.
		/// </summary>
		public void Close(EventHandler callback, ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count < 1)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}

				DetectionState = CardReaderManagerState.Closing;

				var callbackCount = _cardReaderValues.Count;
				ManagerExceptionEventArgs callbackException = null;

				for (var i = 0; i < _cardReaderValues.Count; i++)
				{
					_cardReaderValues[i].CardReaderDevice.Close((sender, args) =>
						{
							if (--callbackCount > 0)
							{
								return;
							}

							DetectionState = CardReaderManagerState.Close;
							UpdateReaderState();

							if (callbackException == null)
							{
								if (callback != null)
								{
									callback(this, args);
								}
							}
							else
							{
								if (exceptionCallback != null)
								{
									exceptionCallback(this, callbackException);
								}
							}
						},
						(sender, args) =>
						{
							// The failure counts toward completion as well, and its exception is
							// the one reported when the count reaches zero.
							--callbackCount;
							callbackException = ExceptionEventArgsWrapper.Convert(args);

							if (callbackCount > 0)
							{
								return;
							}

							DetectionState = CardReaderManagerState.Close;
							UpdateReaderState();
							if (exceptionCallback != null)
							{
								exceptionCallback(this, callbackException);
							}
						});
				}
			}
		}

		/// <summary>
		/// With no valid reader this reports success with an empty, default media information
		/// object rather than an error.
		/// </summary>
		public void GetMediaInformation(ManagerMediaInformationEventHandler callback,
			ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count == 0)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}

				if (GetValidReader() == null)
				{
					if (callback != null)
					{
						callback(this, new ManagerMediaInformationEventArgs
						{
							MediaInformation = new ManagerMediaInformation(string.Empty, string.Empty, false,
								new ManagerParameterList(), new ManagerMediaConfigurationList())
						});
					}
					return;
				}

				GetValidReader().CardReaderDevice.GetMediaInformation((sender, e) =>
					{
						if (callback != null)
						{
							callback(this, EventArgs.Wrapper.MediaInformationEventArgsWrapper.Convert(e));
						}
					},
					(sender, e) =>
					{
						if (exceptionCallback != null)
						{
							exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
						}
					});
			}
		}

		/// <summary>
		/// Unlike GetMediaInformation, this fails through TestValidReader when no reader has been
		/// selected.
		/// </summary>
		public void GetMediaInformationExtended(MediaInformation.ManagerMediaInformationRequest request,
			ManagerMediaInformationExtendedEventHandler callback,
			ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count == 0)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}

				var exception = TestValidReader();
				if (exception != null)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = exception
						});
					}
					return;
				}

				GetValidReader().CardReaderDevice.GetMediaInformationExtended(
					MediaInformationRequestWrapper.Convert(request),
					(sender, e) =>
					{
						if (callback != null)
						{
							callback(this, EventArgs.Wrapper.MediaInformationExtendedEventArgsWrapper.Convert(e));
						}
					},
					(sender, e) =>
					{
						if (exceptionCallback != null)
						{
							exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
						}
					});
			}
		}

		/// <summary>
		/// Checks initialisation, then the UID, then the media technology, then the selected
		/// reader, and reports only the first failure. The media technology is also passed on to
		/// convert the data list, and mediasData goes back into the result conversion.
		/// </summary>
		public void UpdateMedia(ManagerMediaInformation mediaInformation,
			ManagerMediaDataList mediasData,
			ManagerMediaStructureList mediaStructures,
			ManagerUpdateMediaEventHandler callback,
			ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count == 0)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}

				if (mediaInformation == null || mediaInformation.Uid == string.Empty)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new ArgumentException("No valid UID")
						});
					}
					return;
				}
				
				if (mediaInformation.MediaTechnology == string.Empty)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new ArgumentException("No valid media technology")
						});
					}
					return;
				}

				var exception = TestValidReader();
				if (exception != null)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = exception
						});
					}
					return;
				}

				GetValidReader().CardReaderDevice.UpdateMedia(MediaInformationWrapper.Convert(mediaInformation),
					MediaDataListWrapper.Convert(mediasData, mediaInformation.MediaTechnology),
					MediaStructureListWrapper.Convert(mediaStructures), (sender, e) =>
						{
							if (callback != null)
							{
								callback(this, UpdateMediaEventArgsWrapper.Convert(e, mediasData));
							}
						},
					(sender, e) =>
						{
							if (exceptionCallback != null)
							{
								exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
							}
						});
			}
		}

		/// <summary>
		/// Returns null when a valid reader exists. Otherwise it turns the current merged
		/// ReaderState into a matching exception, and any state without a case gets a generic one.
		/// </summary>
		private Exception TestValidReader()
		{
			Exception exception = null;

			if (GetValidReader() == null)
			{
				switch (ReaderState.State)
				{
					case ManagerStateOfCardReader.Close:
						exception = new PortIsClosedException("Port is closed");
						break;

					case ManagerStateOfCardReader.CannotOpenPort:
						exception = new CannotOpenPortException("Cannot open port exception");
						break;

					case ManagerStateOfCardReader.NotResponding:
						exception = new CommunicationException("Not responding");
						break;

					case ManagerStateOfCardReader.DriverNotInstalled:
						exception = new DriverNotInstalledException("Driver not installed");
						break;

					case ManagerStateOfCardReader.DriverObsolete:
						exception = new DriverObsoleteException("Driver obsolete");
						break;

					case ManagerStateOfCardReader.FirmwareObsolete:
						exception = new FirmwareObsoleteException("Firmware obsolete");
						break;

					case ManagerStateOfCardReader.SecurityReaderAccess:
						exception = new SecurityReaderException("Security reader exception");
						break;

					default:
						exception = new Exception("No valid reader");
						break;
				}
			}

			return exception;
		}

		/// <summary>
		/// Uses the same validation chain as UpdateMedia before handing the request to the selected
		/// reader.
		/// </summary>
		public void AddSecurityMedia(ManagerMediaInformation mediaInformation,
			EventHandler callback,
			ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count == 0)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}

				if (mediaInformation == null || mediaInformation.Uid == string.Empty)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new ArgumentException("No valid UID")
						});
					}
					return;
				}

				if (mediaInformation.MediaTechnology == string.Empty)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new ArgumentException("No valid media technology")
						});
					}
					return;
				}

				var exception = TestValidReader();
				if (exception != null)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = exception
						});
					}
					return;
				}

				GetValidReader().CardReaderDevice.AddSecurityMedia(
					MediaInformationWrapper.Convert(mediaInformation), (sender, e) =>
					{
						if (callback != null)
						{
							callback(this, e);
						}
					}, 
					(sender, e) => 
					{
						if (exceptionCallback != null)
						{
							exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
						}
					});
			}
		}

		/// <summary>
		/// The configuration is read before the asynchronous call so that the result is paired with
		/// it. With no valid reader, the device at _numTestConfiguration is queried instead.
		/// </summary>
		public void GetReaderInformation(ManagerReaderInformationEventHandler callback,
			ManagerExceptionEventHandler exceptionCallback)
		{
			lock (this)
			{
				if (_cardReaderValues.Count == 0)
				{
					if (exceptionCallback != null)
					{
						exceptionCallback(this, new ManagerExceptionEventArgs
						{
							Exception = new NotInitializedException("Not initialized")
						});
					}
					return;
				}
				
				if (GetValidReader() != null)
				{
					var configuration = _cardReaderValues[_numTestConfiguration].Configuration;

					GetValidReader().CardReaderDevice.GetReaderInformation((sender, e) =>
						{
							if (callback != null)
							{
								callback(this, EventArgs.Wrapper.ReaderInformationEventArgsWrapper.Convert(e, configuration));
							}
						},
						(sender, e) =>
						{
							if (exceptionCallback != null)
							{
								exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
							}
						});
				}
				else
				{
					var configuration = _cardReaderValues[_numTestConfiguration].Configuration;
					_cardReaderValues[_numTestConfiguration].CardReaderDevice.GetReaderInformation((sender, e) =>
					{
						if (callback != null)
						{
							callback(this, EventArgs.Wrapper.ReaderInformationEventArgsWrapper.Convert(e, configuration));
						}
					},
						(sender, e) =>
						{
							if (exceptionCallback != null)
							{
								exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
							}
						});
				}
			}
		}
		#endregion //API

		#region Events

		/// <summary>
		/// Raised directly from OnMediaStateChanged, only for the selected reader.
		/// </summary>
		public event ManagerMediaStateChangedEventHandler MediaStateChanged;
		/// <summary>
		/// Raised through SynchronizeThread by the ReaderState setter, whenever the merged State
		/// changes.
		/// </summary>
		public event ManagerStateChangedEventHandler ReaderStateChanged;
		public event ManagerTypeOfStateChangedEventHandler ReaderTypeOfStateChanged;
		#endregion //Events

		/// <summary>
		/// Unlike the callback-based members, this throws when not initialised, and it reads the
		/// device at _numTestConfiguration.
		/// </summary>
		public ManagerReaderSdkInformation SdkInformation
		{
			get
			{
				lock (this)
				{
					if (_cardReaderValues.Count == 0)
						throw new NotInitializedException("Not initialized");
					return ReaderSdkInformationWrapper.Convert(_cardReaderValues[_numTestConfiguration].CardReaderDevice.SdkInformation);
				}
			}
		}
	}
}
