/*
 * Adapts a card reader manager, built from the supplied access factory, to the ICardReader
 * interface. Each operation converts its arguments with a wrapper's Convert method and forwards
 * them to the manager. It then relays the manager's success and exception callbacks back to the
 * caller, with this object as sender and the event args converted. The manager's three state
 * events are subscribed once in the constructor and re-raised the same way. The manager is the
 * only state held, and the properties read it anew on each access.
 */
using System;
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.CardReader.Manager;
using Quarevia.SDK.CardReader.Manager.EventArgs;
using Quarevia.SDK.CardReader.EventArgs.Wrapper;
using Quarevia.SDK.CardReader.Manager.Factories;
using Quarevia.SDK.CardReader.ReaderData;
using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.MediaData.Wrapper;
using Quarevia.SDK.CardReader.MediaInformation;
using Quarevia.SDK.CardReader.ReaderData.Wrapper;
using Quarevia.SDK.CardReader.ReaderState;
using Quarevia.SDK.CardReader.ReaderState.Wrapper;
using Quarevia.SDK.CardReader.MediaInformation.Wrapper;

namespace Quarevia.SDK.CardReader.CardReader
{
	public class UniversalCardReader : ICardReader
	{
		#region private fields

		/// <summary>
		/// Created in the constructor and readonly, so every operation, event and property goes
		/// through this one manager for the object's lifetime.
		/// </summary>
		private readonly ICardReaderManager _manager;

		#endregion

		#region ctor

		public UniversalCardReader(IAccessFactory accessFactory)
		{
			_manager = new CardReaderManagerFactory(accessFactory).Create();
			// The subscriber check runs when the manager fires, not at subscription, so listeners
			// added after construction still get events. With no listeners the args are never
			// converted.
			_manager.ReaderStateChanged += (sender, args) => 
			{
				if (ReaderStateChanged != null)
					ReaderStateChanged(this, ReaderStateChangedEventArgsWrapper.Convert(args));
			};
			_manager.MediaStateChanged += (sender, args) => 
			{
				if (MediaStateChanged != null)
					MediaStateChanged(this, MediaStateChangedEventArgsWrapper.Convert(args));
			};
			_manager.ReaderTypeOfStateChanged += (sender, args) => 
			{
				if (ReaderTypeOfStateChanged != null)
					ReaderTypeOfStateChanged(this, ReaderTypeOfStateChangedEventArgsWrapper.Convert(args));
			};
		}

		#endregion

		#region ICardReader implementation

		public void Init(ICardReaderConfigurationList configurations, EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			// Callers may pass null callbacks because each lambda checks before invoking, while
			// the manager always receives non-null delegates. The manager's sender is swapped for
			// this, so callers see the reader rather than the manager.
			_manager.Init(ReaderConfigurationListWrapper.Convert(configurations), (sender, e) => 
			{
				if (callback != null)
					callback(this, e);
			}, (sender, e) => 
			{
				if (exceptionCallback != null)
					exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
			});
		}

		/// <summary>
		/// Puts the single configuration in a new one-element list and calls the list overload, so
		/// both overloads share one conversion and relaying path.
		/// </summary>
		public void Init(ICardReaderConfiguration configuration, EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			ICardReaderConfigurationList configurations = new CardReaderConfigurationList();
			configurations.Add(configuration);
			Init(configurations, callback, exceptionCallback);
		}

		/// <summary>
		/// Success args are plain EventArgs and pass through unconverted. This and Close are
		/// virtual, so a subclass can replace the forwarding.
		/// </summary>
		public virtual void Open(EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			_manager.Open((sender, e) => 
			{
				if (callback != null)
					callback(this, e);
			}, (sender, e) => 
			{
				if (exceptionCallback != null)
					exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
			});
		}

		public virtual void Close(EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			_manager.Close((sender, e) => 
			{
				if (callback != null)
					callback(this, e);
			}, (sender, e) => 
			{
				if (exceptionCallback != null)
					exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
			});
		}

		public void GetMediaInformation(EventArgs.MediaInformationEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			// Both callbacks convert manager-side args into the interface-side types before
			// invoking, so callers never see manager types.
			_manager.GetMediaInformation((sender, e) =>
			{
				if (callback != null)
					callback(this, MediaInformationEventArgsWrapper.Convert(e));
			}, (sender, e) =>
			{
				if (exceptionCallback != null)
					exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
			});
		}

		public void GetMediaInformationExtended(IMediaInformationRequest request, EventArgs.MediaInformationExtendedEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			// The request is converted before the call. The manager receives only wrapped types
			// throughout this class.
			_manager.GetMediaInformationExtended(
				MediaInformationRequestWrapper.Convert(request), 
				(sender, e) =>
				{
					if (callback != null)
						callback(this, MediaInformationExtendedEventArgsWrapper.Convert(e));
				}, (sender, e) =>
				{
					if (exceptionCallback != null)
						exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
				});
		}

		public void ReadWriteMediaData(IMediaInformation mediaInformation, IMediaDataList mediasData, EventArgs.ReadWriteMediaDataEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			// Runs the manager's UpdateMedia with an empty structure list, so only media data is
			// read or written. The result is converted to ReadWriteMediaData args rather than
			// UpdateMedia args.
			_manager.UpdateMedia(
				MediaInformationWrapper.Convert(mediaInformation),
				MediaDataListWrapper.Convert(mediasData),
				MediaStructureListWrapper.Convert(new MediaStructureList()),
				(sender, e) =>
				{
					if (callback != null)
						callback(this, ReadWriteMediaDataEventArgsWrapper.Convert(e));
				}, (sender, e) =>
				{
					if (exceptionCallback != null)
						exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
				});
		}

		public void UpdateMedia(IMediaInformation mediaInformation, IMediaDataList mediasData, IMediaStructureList mediaStructures, EventArgs.UpdateMediaEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			// Same manager call as ReadWriteMediaData, but it passes the caller's structure list
			// and reports through UpdateMedia args.
			_manager.UpdateMedia(
				MediaInformationWrapper.Convert(mediaInformation),
				MediaDataListWrapper.Convert(mediasData),
				MediaStructureListWrapper.Convert(mediaStructures),
				(sender, e) =>
				{
					if (callback != null)
						callback(this, UpdateMediaEventArgsWrapper.Convert(e));
				}, (sender, e) =>
				{
					if (exceptionCallback != null)
						exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
				});
		}

		public void AddSecurityMedia(IMediaInformation mediaInformation, EventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			// Only the media information is converted. Success args pass through unchanged, as in
			// Open and Close.
			_manager.AddSecurityMedia(MediaInformationWrapper.Convert(mediaInformation),
				(sender, e) =>
				{
					if (callback != null)
						callback(this, e);
				}, (sender, e) =>
				{
					if (exceptionCallback != null)
						exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
				});
		}

		public void GetReaderInformation(EventArgs.CardReaderInformationEventHandler callback, EventArgs.ExceptionEventHandler exceptionCallback)
		{
			_manager.GetReaderInformation((sender, e) =>
			{
				if (callback != null)
					callback(this, ReaderInformationEventArgsWrapper.Convert(e));

			}, (sender, e) =>
			{
				if (exceptionCallback != null)
					exceptionCallback(this, ExceptionEventArgsWrapper.Convert(e));
			});
		}

		public event EventArgs.MediaStateChangedEventHandler MediaStateChanged;

		public event EventArgs.StateChangedEventHandler ReaderStateChanged;

		public event EventArgs.TypeOfStateChangedEventHandler ReaderTypeOfStateChanged;

		public ICardReaderConfiguration ReaderConfiguration
		{
			get
			{
				// Converts the manager's current configuration on every read and caches nothing,
				// so two reads can return different objects.
				return ReaderConfigurationWrapper.Convert(_manager.ReaderConfiguration);
			}
		}

		public IReaderState ReaderState
		{
			get
			{
				// Reflects the manager's state at the moment of the read. Changes are also
				// announced through ReaderStateChanged.
				return ReaderStateWrapper.Convert(_manager.ReaderState);
			}
		}

		public ICardReaderSdkInformation SdkInformation
		{
			get
			{
				// Like the other properties, this wraps the manager's value on each access.
				return CardReaderSdkInformationWrapper.Convert(_manager.SdkInformation);
			}
		}

		#endregion
	}
}
