/*
 * Manages one UniversalCardReader per port type and presents them as one reader set. InitAsync
 * groups the configurations by PortType, drops readers whose port type is gone, creates any that
 * are missing and passes each reader its group. It changes _cardReaders and _portTypes together,
 * so every listed reader has a port type. The other operations fan out to all readers or to the
 * active ones, working on copies of the list so later changes to it don't disturb them. Reader
 * events are relayed to subscribers, and type-of-state changes also drive AnyActiveChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Quarevia.SDK.CardReader.Contracts.Access.Factories;
using Quarevia.SDK.CardReader.MediaData;
using Quarevia.SDK.CardReader.ReaderData;
using Quarevia.SDK.CardReader.ReaderState;

namespace Quarevia.SDK.CardReader.CardReader
{
	public class CardReaders : ICardReaders
	{
		#region private fields

		private readonly IAccessFactory _accessFactory;
		private readonly List<ICardReader> _cardReaders = new List<ICardReader>();
		private readonly Dictionary<ICardReader, string> _portTypes = new Dictionary<ICardReader, string>();
		private bool _anyActive;

		#endregion

		#region ctor

		public CardReaders(IAccessFactory accessFactory)
		{
			if (accessFactory == null)
			{
				throw new ArgumentNullException("accessFactory");
			}

			_accessFactory = accessFactory;
		}

		#endregion

		#region ICardReaders implementation

		public Task InitAsync(ICardReaderConfiguration[] configurations, CancellationToken cancellationToken)
		{
			// An empty array throws the same ArgumentNullException as null.
			if (configurations == null || configurations.Length == 0)
			{
				throw new ArgumentNullException("configurations");
			}

			// For example, configurations with port types Serial, Serial, Nfc give two groups,
			// Serial with two configurations and Nfc with one, and so one reader each.
			var byPortType = configurations.GroupBy(c => c.PortType).ToList();

			// one reader per port type: the readers of port types no longer configured go
			foreach (var cardReader in _cardReaders.Where(r => byPortType.All(g => g.Key != _portTypes[r])).ToList())
			{
				// The index is read before removal so the Remove notification reports the position
				// the reader held.
				var index = _cardReaders.IndexOf(cardReader);
				_cardReaders.RemoveAt(index);
				_portTypes.Remove(cardReader);
				// Handlers are detached before Close, so events raised while closing do not reach
				// this set's subscribers.
				cardReader.ReaderStateChanged -= OnReaderStateChanged;
				cardReader.ReaderTypeOfStateChanged -= OnReaderTypeOfStateChanged;
				cardReader.MediaStateChanged -= OnMediaStateChanged;
				cardReader.Close(null, null);
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, cardReader, index));
			}

			var tasks = new List<Task>();
			foreach (var group in byPortType)
			{
				// An existing reader for the port type is reused with its subscriptions and
				// re-initialised with the new group.
				var cardReader = _cardReaders.FirstOrDefault(r => _portTypes[r] == group.Key);
				if (cardReader == null)
				{
					cardReader = new UniversalCardReader(_accessFactory);
					cardReader.ReaderStateChanged += OnReaderStateChanged;
					cardReader.ReaderTypeOfStateChanged += OnReaderTypeOfStateChanged;
					cardReader.MediaStateChanged += OnMediaStateChanged;
					_portTypes[cardReader] = group.Key;
					_cardReaders.Add(cardReader);
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, cardReader, _cardReaders.Count - 1));
				}

				tasks.Add(cardReader.InitAsync(group.ToArray(), cancellationToken));
			}

			// Readers initialise concurrently; the returned task completes when all have finished
			// and faults if any fail.
			return Task.WhenAll(tasks);
		}

		public Task OpenAsync(CancellationToken cancellationToken)
		{
			return Task.WhenAll(_cardReaders.ToList().Select(r => r.OpenAsync(cancellationToken)));
		}

		public Task CloseAsync(CancellationToken cancellationToken)
		{
			return Task.WhenAll(_cardReaders.ToList().Select(r => r.CloseAsync(cancellationToken)));
		}

		public async Task WaitAnyActiveAsync(CancellationToken cancellationToken)
		{
			using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				// The first reader to become active ends the wait; cancelling the linked source
				// then stops the other waits, and awaiting first rethrows its fault or
				// cancellation.
				var first = await Task.WhenAny(_cardReaders.ToList().Select(r => r.WaitActiveAsync(cts.Token)));
				cts.Cancel();
				await first;
			}
		}

		public async Task<IMediaInformation> WaitCardAsync(bool onlyAuthenticated, CancellationToken cancellationToken)
		{
			await WaitAnyActiveAsync(cancellationToken);
			var activeReaders = ActiveReaders.ToList();
			// A reader may have left the active state between the wait and this check; in that
			// case the whole wait starts again.
			if (activeReaders.Count == 0)
				return await WaitCardAsync(onlyAuthenticated, cancellationToken);

			using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
			{
				// Only the readers active at this moment are watched; the first to return a card
				// wins and the rest are cancelled.
				var first = await Task.WhenAny(activeReaders.Select(r => r.WaitCardAsync(onlyAuthenticated, cts.Token)));
				cts.Cancel();
				return await first;
			}
		}

		public Task WaitCardRemovedAsync(CancellationToken cancellationToken)
		{
			// Waits until every reader active at call time reports removal; with none active it
			// completes at once.
			return Task.WhenAll(ActiveReaders.Select(r => r.WaitCardRemovedAsync(cancellationToken)));
		}

		public bool AnyActive
		{
			get { return ActiveReaders.Any(); }
		}

		public int Count
		{
			get { return _cardReaders.Count; }
		}

		public ICardReader this[int index]
		{
			get { return _cardReaders[index]; }
		}

		public IEnumerator<ICardReader> GetEnumerator()
		{
			return _cardReaders.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public event EventArgs.MediaStateChangedEventHandler MediaStateChanged;

		public event EventArgs.StateChangedEventHandler ReaderStateChanged;

		public event EventArgs.TypeOfStateChangedEventHandler ReaderTypeOfStateChanged;

		public event EventHandler<System.EventArgs> AnyActiveChanged;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion

		#region private methods

		private IEnumerable<ICardReader> ActiveReaders
		{
			get { return _cardReaders.ToList().Where(r => r.ReaderState.TypeOfState == StateOfCardReaderType.Activate); }
		}

		private void OnReaderStateChanged(object sender, EventArgs.ReaderStateChangedEventArgs args)
		{
			if (ReaderStateChanged != null)
				ReaderStateChanged(sender, args);
		}

		private void OnReaderTypeOfStateChanged(object sender, EventArgs.ReaderTypeOfStateChangedEventArgs args)
		{
			if (ReaderTypeOfStateChanged != null)
				ReaderTypeOfStateChanged(sender, args);

			var anyActive = AnyActive;
			// AnyActive is recomputed on each type-of-state change, and AnyActiveChanged fires
			// only on a transition; _anyActive starts false, so the first activation raises it.
			if (anyActive == _anyActive)
				return;

			_anyActive = anyActive;
			if (AnyActiveChanged != null)
				AnyActiveChanged(this, System.EventArgs.Empty);
		}

		private void OnMediaStateChanged(object sender, EventArgs.MediaStateChangedEventArgs args)
		{
			if (MediaStateChanged != null)
				MediaStateChanged(sender, args);
		}

		private void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, args);
		}

		#endregion
	}
}
