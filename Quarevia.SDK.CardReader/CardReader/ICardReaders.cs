using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

using Quarevia.SDK.CardReader.EventArgs;
using Quarevia.SDK.CardReader.ReaderData;
using Quarevia.SDK.CardReader.MediaData;

namespace Quarevia.SDK.CardReader.CardReader {

    /// <summary>
    /// Provides a read-only list of card readers with cancellation support.
    /// </summary>
    public interface ICardReaders : IReadOnlyList<ICardReader>, INotifyCollectionChanged {
        #region Methods...

        /// <summary>
        /// Initializes the card readers with their specified configurations.
        /// </summary>
        Task InitAsync(
            ICardReaderConfiguration[] configurations,
            CancellationToken cancellationToken);

        /// <summary>
        /// Begins opening all card readers in this collection.
        /// </summary>
        Task OpenAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Begins closing all card readers in this collection.
        /// </summary>
        Task CloseAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Waits until any card reader becomes active.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token to observe.</param>
        Task WaitAnyActiveAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Waits until a card is detected in any active reader.
        /// </summary>
        /// <param name="onlyAuthenticated">If true, only returns authenticated cards.</param>
        /// <param name="cancellationToken">A cancellation token to observe.</param>
        /// <returns>Information about the detected card.</returns>
        Task<IMediaInformation> WaitCardAsync(bool onlyAuthenticated, CancellationToken cancellationToken);

        /// <summary>
        /// Waits until no cards are detected in any active reader.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token to observe.</param>
        Task WaitCardRemovedAsync(CancellationToken cancellationToken);

        #endregion

        #region Properties...

        /// <summary>
        /// Gets a value indicating whether any card reader is available.
        /// </summary>
        bool AnyActive { get; }

        #endregion

        #region Events...

        /// <summary>
        /// Occurs when the card reader state changes and the reader is actively processing a command.
        /// </summary>
        event MediaStateChangedEventHandler MediaStateChanged;

        /// <summary>
        /// Occurs when the card reader state changes.
        /// </summary>
        event StateChangedEventHandler ReaderStateChanged;

        /// <summary>
        /// Occurs when the card reader type of state changes.
        /// </summary>
        event TypeOfStateChangedEventHandler ReaderTypeOfStateChanged;

        /// <summary>
        /// Occurs when the value of <see cref="AnyActive"/> changed.
        /// </summary>
        event EventHandler<System.EventArgs> AnyActiveChanged;

        #endregion
    }
}
