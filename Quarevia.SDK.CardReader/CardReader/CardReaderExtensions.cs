/*
 * Wraps a callback-based card reader API in Task-returning extension methods and builds standard
 * reader configurations from fixed lookup tables. Caller-supplied MediaType entries flow into
 * CreateStandardCardReaderConfigurations, which pairs a port type's default port parameters with
 * the media reader types that port can drive and the media configurations each reader accepts. The
 * InitAsync overloads hand that result to the reader. Most async wrappers complete a
 * TaskCompletionSource from a success or error callback and check the cancellation token before
 * the call and again when a callback fires. The Wait* methods instead check the current state and
 * then subscribe to reader events, and the ToList overloads copy SDK list types into ordinary
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EventArgs = Quarevia.SDK.CardReader.EventArgs;
using ReaderData = Quarevia.SDK.CardReader.ReaderData;
using Utils = Quarevia.SDK.CardReader.Utils;

namespace Quarevia.SDK.CardReader.CardReader
{
    /// <summary>
    /// Static holder for the extension methods; its only shared state is the read-only
    /// configuration tables below, which no method modifies.
    /// </summary>
    public static class CardReaderExtensions
    {
        /// <summary>
        /// Caller-facing description of one media type to enable: a name that is matched against
        /// the reader tables, and free-form parameters forwarded into the media configuration.
        /// </summary>
        public class MediaType
        {
            public string Name { get; }
            public IReadOnlyDictionary<string, string> Parameters { get; }

            public MediaType(string name, IDictionary<string, string> parameters)
            {
                Name = name;
                // A null dictionary becomes an empty one, so ToMediaConfiguration never meets
                // null. ReadOnlyDictionary wraps the passed dictionary rather than copying it, so
                // later changes made by the caller stay visible here.
                Parameters = new ReadOnlyDictionary<string, string>(parameters ?? new Dictionary<string, string>());
            }

            public MediaData.IMediaConfiguration ToMediaConfiguration()
            {
                // Each key/value pair becomes one Utils.Parameter; with no parameters the list is
                // empty.
                var p = new Utils.ParameterList(Parameters.Select(kvp => new Utils.Parameter(kvp.Key, kvp.Value)).ToArray());

                return new MediaData.MediaConfiguration(Name, p);
            }
        }

        #region std configuration

        // ReSharper disable once InconsistentNaming
        private const int DefaultMediaRemoveTimeout = 500;

        // supported port types with the default/valid port parameters
        private static readonly IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> SupportedPortTypes = new Dictionary<string, IReadOnlyDictionary<string, string>>
        {
            {"Serial", new Dictionary<string, string>
            {
                {"Baudrate", "38400"},
                {"Parity", "None"},
                {"DataBits", "8"},
                {"StopBits", "One"}
            }},
            {"Nfc", new Dictionary<string, string>()}
        };

        // which medias a port type can process
        private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> SupportedPortTypesMediaReaderTypes = new Dictionary<string, IReadOnlyList<string>>
        {
            {"Serial", new List<string>
            {
                "Legic4000",
                "Legic2000"
            }},
            {"Nfc", new List<string>
            {
                "Mifare"
            }}
        };

        // which media types are processed by a specific media reader
        private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> SupportedMediaReaderTypes = new Dictionary<string, IReadOnlyList<string>>
        {
            {"Legic4000", new List<string>
            {
                "LegicAdvant",
                "LegicPrime",
                "MifareDesfire",
                "MifareClassic"
            }},
            {"Legic2000", new List<string>
            {
                "LegicAdvant",
                "LegicPrime",
                "MifareDesfire",
                "MifareClassic"
            }},
            {"Mifare", new List<string>
            {
                "LegicAdvant",
                "LegicPrime",
                "MifareDesfire",
                "MifareClassic"
            }}
        };

        /// <summary>
        /// Builds one reader configuration per media reader type the port type supports. With the
        /// current tables, Serial yields Legic4000 and Legic2000, and Nfc yields Mifare. Each
        /// configuration carries the same port parameters and only those media configurations whose
        /// type name appears in that reader's list. Example: for port type Nfc and one MediaType
        /// named mifareclassic, the result is a single Mifare configuration holding that one media
        /// configuration, because the name comparison ignores case.
        /// </summary>
        private static ReaderData.ICardReaderConfiguration[] CreateStandardCardReaderConfigurations(
            string portType,
            string portName,
            IEnumerable<MediaType> mediaTypeParameters)
        {
            // Port type lookups use the dictionaries' default comparer, so they are
            // case-sensitive, unlike the media name match below. A port type must appear in both
            // tables, otherwise ArgumentOutOfRangeException is thrown.
            if (!SupportedPortTypes.ContainsKey(portType)) throw new ArgumentOutOfRangeException("portType");
            if (!SupportedPortTypesMediaReaderTypes.ContainsKey(portType)) throw new ArgumentOutOfRangeException("portType");

            // Starts from the port type's default parameters: Baudrate 38400, Parity None,
            // DataBits 8 and StopBits One for Serial, and none for Nfc.
            var p = new Utils.ParameterList(
                SupportedPortTypes[portType].Select(kvp => new Utils.Parameter(kvp.Key, kvp.Value)).ToArray()
                );
            // PortName is left out when null, which is what the multi-reader InitAsync does when
            // it probes every port type.
            if (portName != null)
                p.Add("PortName", portName);

            var portParameters = new ReaderData.PortParameters(portType, p);

            // This is a deferred query, so it is enumerated again for each reader type below, and
            // every configuration gets its own freshly built media configurations.
            var mediaConfigurations =
                mediaTypeParameters.Select(c => c.ToMediaConfiguration());

            var portMediaReaderTypes = SupportedPortTypesMediaReaderTypes[portType];

            // A reader type with no matching media still yields a configuration with an empty
            // media list; only the multi-reader InitAsync filters such entries out. All
            // configurations from one call share one PortParameters instance and
            // DefaultMediaRemoveTimeout.
            return
                (from kvp in SupportedMediaReaderTypes
                    where portMediaReaderTypes.Contains(kvp.Key)
                    let m =
                        new MediaData.MediaConfigurationList(
                            mediaConfigurations.Where(m => kvp.Value.Contains(m.MediaTypeName, StringComparer.OrdinalIgnoreCase)).ToArray())
                    select new ReaderData.CardReaderConfiguration(kvp.Key, m, portType, portParameters, DefaultMediaRemoveTimeout))
                    .ToArray();
        }

        #endregion

        /// <summary>
        /// Builds standard configurations for every supported port type without a port name and
        /// keeps only those with at least one media configuration. Example: a single MediaType
        /// named LegicPrime gives three configurations: Legic4000 and Legic2000 on Serial, and
        /// Mifare on Nfc. An unknown media name gives an empty array, which is still passed on.
        /// </summary>
        public static Task InitAsync(this ICardReaders cardReaders, MediaType[] mediaTypeParameters, CancellationToken cancellationToken)
        {
            // get std configurations (probe for all types)
            var stdCardReaderConfigurations = (from portType in SupportedPortTypes
                                               from c in
                                                   CreateStandardCardReaderConfigurations(portType.Key, null, mediaTypeParameters)
                                               where c.MediasConfiguration.Count > 0
                                               select c).ToArray();

            // Delegates to the ICardReaders overload, which receives every surviving configuration
            // at once.
            return cardReaders.InitAsync(stdCardReaderConfigurations, cancellationToken);
        }

        /// <summary>
        /// Builds configurations for a single port type and an optional port name. An unsupported
        /// port type throws ArgumentOutOfRangeException synchronously rather than through the
        /// returned task, and configurations with empty media lists are kept.
        /// </summary>
        public static Task InitAsync(this ICardReader cardReader, string portType, string portName, MediaType[] mediaTypeParameters,
            CancellationToken cancellationToken)
        {
            var cardReaderConfigurations = CreateStandardCardReaderConfigurations(portType, portName, mediaTypeParameters);

            return cardReader.InitAsync(cardReaderConfigurations, cancellationToken);
        }

        /// <summary>
        /// Bridges the callback-based Init to a Task. The token is only observed before the call
        /// and when a callback arrives, so cancelling while Init is pending leaves the task pending
        /// until the reader reports back; the task then ends as cancelled instead of with the
        /// result or error.
        /// </summary>
        public static Task InitAsync(this ICardReader cardReader, ReaderData.ICardReaderConfiguration[] cardReaderConfigurations,
            CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            // An already-cancelled token returns a cancelled task without calling the reader at
            // all.
            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.Init(
                new ReaderData.CardReaderConfigurationList(cardReaderConfigurations),
                (sender, args) =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        tcs.TrySetCanceled();
                        return;
                    }

                    // The task's result is the callback's event args, typed as object. TrySet*
                    // ignores any completion after the first, so a later second callback cannot
                    // throw.
                    tcs.TrySetResult(args);
                },
                (sender, args) =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        tcs.TrySetCanceled();
                        return;
                    }

                    // The task faults with the exception carried in the error args.
                    tcs.TrySetException(args?.Exception);
                });

            return tcs.Task;
        }

        /// <summary>
        /// Same callback-to-Task pattern as InitAsync, applied to Open; the result is the success
        /// event args.
        /// </summary>
        public static Task OpenAsync(this ICardReader cardReader, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.Open((sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Same callback-to-Task pattern as InitAsync, applied to Close.
        /// </summary>
        public static Task CloseAsync(this ICardReader cardReader, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.Close((sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Completes once the reader's state type is Activate. Callers see a plain Task, but the
        /// underlying Task&lt;IReaderState&gt; carries the state that satisfied the wait.
        /// </summary>
        public static Task WaitActiveAsync(this ICardReader cardReader, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<ReaderState.IReaderState>();

            // Fast path: an already active reader needs no subscription, though a cancelled token
            // still takes precedence over the result.
            switch (cardReader.ReaderState.TypeOfState)
            {
                case ReaderState.StateOfCardReaderType.Activate:
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        tcs.TrySetCanceled();
                    }
                    else
                    {
                        tcs.TrySetResult(cardReader.ReaderState);
                    }
                    return tcs.Task;
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            // Declared before it is assigned so the lambda can refer to itself when it
            // unsubscribes.
            EventArgs.StateChangedEventHandler readerStateChangedEventHandler = null;
            readerStateChangedEventHandler = (sender, args) =>
            {
                // Other state transitions are ignored, and the handler stays subscribed.
                if (args.State.TypeOfState != ReaderState.StateOfCardReaderType.Activate)
                    return;

                // unregister handler
                cardReader.ReaderStateChanged -= readerStateChangedEventHandler;

                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args.State);
            };

            // On cancellation the handler is removed and the task is cancelled. If the task has
            // already completed, TrySetCanceled does nothing.
            cancellationToken.Register(() =>
            {
                // unregister handler
                cardReader.ReaderStateChanged -= readerStateChangedEventHandler;

                tcs.TrySetCanceled();
            });

            // Subscribing and then re-reading the state covers the case where the reader turned
            // active between the first check and the subscription. Without the re-check that
            // transition would raise no further event, and the task could wait indefinitely.
            cardReader.ReaderStateChanged += readerStateChangedEventHandler;

            // active before the handler was registered
            if (cardReader.ReaderState.TypeOfState == ReaderState.StateOfCardReaderType.Activate)
            {
                // If the event also fired in that window, both paths call TrySetResult and only
                // the first call takes effect.
                cardReader.ReaderStateChanged -= readerStateChangedEventHandler;
                tcs.TrySetResult(cardReader.ReaderState);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Returns the media already in the reader, or waits for one to arrive. With
        /// onlyAuthenticated set, a card that is present but not authenticated is passed over, and
        /// the method waits for a later MediaPresent event whose information is authenticated.
        /// </summary>
        public static async Task<MediaData.IMediaInformation> WaitCardAsync(this ICardReader cardReader, bool onlyAuthenticated,
            CancellationToken cancellationToken)
        {
            // The early-return paths also go through this source, so cancellation reaches the
            // caller the same way as on the event path: awaiting a cancelled source throws
            // TaskCanceledException.
            var tcs = new TaskCompletionSource<MediaData.IMediaInformation>();

            // A cancelled or failed query surfaces here as an exception from the await.
            var mediaInformation = await cardReader.GetMediaInformationAsync(cancellationToken);

            // already a card in the reader located?
            if (!string.IsNullOrWhiteSpace(mediaInformation?.Uid))
            {
                // A non-blank Uid counts as a card in the reader; null information or a blank Uid
                // falls through to the event wait.
                if (!onlyAuthenticated || mediaInformation.Authenticate)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        tcs.TrySetCanceled();
                    }
                    else
                    {
                        tcs.TrySetResult(mediaInformation);
                    }
                    return await tcs.Task;
                }
            }

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return await tcs.Task;
            }

            EventArgs.MediaStateChangedEventHandler mediaStateChangedEventHandler = null;
            mediaStateChangedEventHandler = (sender, args) =>
            {
                // Only MediaPresent events are considered; any other media state leaves the
                // handler subscribed.
                if (args.MediaState != MediaData.MediaState.MediaPresent)
                    return;

                // filter authenticate
                if (onlyAuthenticated)
                {
                    // Null media information counts as not authenticated.
                    if (args.MediaInformation?.Authenticate != true)
                        return;
                }

                // unregister handler
                cardReader.MediaStateChanged -= mediaStateChangedEventHandler;

                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args.MediaInformation);
            };

            // The using disposes the cancellation registration once the awaited task finishes, so
            // the token no longer references the handler after the wait.
            using (cancellationToken.Register(() =>
            {
                // unregister handler
                cardReader.MediaStateChanged -= mediaStateChangedEventHandler;

                tcs.TrySetCanceled();
            }))
            {
                // The task is completed by the handler or by cancellation, whichever comes first.
                cardReader.MediaStateChanged += mediaStateChangedEventHandler;

                return await tcs.Task;
            }
        }

        /// <summary>
        /// Completes when no card is in the reader: at once if the current media information is
        /// null or has a blank Uid, otherwise on the next NoMedia event.
        /// </summary>
        public static async Task WaitCardRemovedAsync(this ICardReader cardReader, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            var mediaInformation = await cardReader.GetMediaInformationAsync(cancellationToken);

            // Null information or a blank Uid means the reader is already empty.
            if (string.IsNullOrWhiteSpace(mediaInformation?.Uid))
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                }
                else
                {
                    tcs.TrySetResult(null);
                }
                await tcs.Task;
                return;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                await tcs.Task;
                return;
            }

            EventArgs.MediaStateChangedEventHandler mediaStateChangedEventHandler = null;
            mediaStateChangedEventHandler = (sender, args) =>
            {
                // Any media state other than NoMedia, including a card that is still present,
                // keeps the wait going.
                if (args.MediaState != MediaData.MediaState.NoMedia)
                    return;

                // unregister handler
                cardReader.MediaStateChanged -= mediaStateChangedEventHandler;

                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(null);
            };

            // Same registration pattern as in WaitCardAsync; the registration is disposed when the
            // wait ends.
            using (cancellationToken.Register(() =>
            {
                // unregister handler
                cardReader.MediaStateChanged -= mediaStateChangedEventHandler;

                tcs.TrySetCanceled();
            }))
            {
                cardReader.MediaStateChanged += mediaStateChangedEventHandler;

                await tcs.Task;
            }
        }

        /// <summary>
        /// Callback-to-Task wrapper for GetMediaInformation. The result is the MediaInformation of
        /// the success args, or null when the args themselves are null; the Wait* methods treat a
        /// null result as no card.
        /// </summary>
        public static Task<MediaData.IMediaInformation> GetMediaInformationAsync(this ICardReader cardReader, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<MediaData.IMediaInformation>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.GetMediaInformation((sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args?.MediaInformation);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Wrapper for GetMediaInformationExtended. The request is passed through unchanged, and
        /// the result is the Data parameter list from the success args.
        /// </summary>
        public static Task<Utils.IParameterList> GetMediaInformationExtendedAsync(this ICardReader cardReader,
            MediaInformation.IMediaInformationRequest request, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<Utils.IParameterList>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.GetMediaInformationExtended(request, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args?.Data);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Wrapper for ReadWriteMediaData. Completion only signals success, because the result is
        /// the untyped event args.
        /// </summary>
        public static Task ReadWriteMediaDataAsync(this ICardReader cardReader, MediaData.IMediaInformation mediaInformation,
            MediaData.IMediaDataList mediasData, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.ReadWriteMediaData(mediaInformation, mediasData, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Wrapper for UpdateMedia, passing the media information, data and structures through in
        /// that order.
        /// </summary>
        public static Task UpdateMediaAsync(this ICardReader cardReader, MediaData.IMediaInformation mediaInformation,
            MediaData.IMediaDataList mediasData, MediaData.IMediaStructureList mediaStructures, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.UpdateMedia(mediaInformation, mediasData, mediaStructures, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Wrapper for AddSecurityMedia, with the same cancellation and completion rules as the
        /// other callback wrappers.
        /// </summary>
        public static Task AddSecurityMediaAsync(this ICardReader cardReader, MediaData.IMediaInformation mediaInformation,
            CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<object>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.AddSecurityMedia(mediaInformation, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Wrapper for GetReaderInformation, resolving to the ReaderInformation from the success
        /// args, or null when the args are null.
        /// </summary>
        public static Task<ReaderData.ICardReaderInformation> GetReaderInformationAsync(this ICardReader cardReader,
            MediaData.IMediaInformation mediaInformation, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<ReaderData.ICardReaderInformation>();

            if (cancellationToken.IsCancellationRequested)
            {
                tcs.TrySetCanceled();
                return tcs.Task;
            }

            cardReader.GetReaderInformation((sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetResult(args?.ReaderInformation);
            }, (sender, args) =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    tcs.TrySetCanceled();
                    return;
                }

                tcs.TrySetException(args?.Exception);
            });

            return tcs.Task;
        }

        /// <summary>
        /// Copies the SDK list by index into a new List, which is a separate snapshot of the
        /// elements; an empty list gives an empty result.
        /// </summary>
        public static IList<ReaderData.ICardReaderConfiguration> ToList(this ReaderData.ICardReaderConfigurationList cardReaderConfigurationList)
        {
            var l = new List<ReaderData.ICardReaderConfiguration>();

            for (var i = 0; i < cardReaderConfigurationList.Count; i++)
            {
                l.Add(cardReaderConfigurationList[i]);
            }

            return l;
        }

        /// <summary>
        /// Same index-based copy as the other ToList overloads.
        /// </summary>
        public static IList<MediaData.IMediaConfiguration> ToList(this MediaData.IMediaConfigurationList mediaConfigurationList)
        {
            var l = new List<MediaData.IMediaConfiguration>();

            for (var i = 0; i < mediaConfigurationList.Count; i++)
            {
                l.Add(mediaConfigurationList[i]);
            }

            return l;
        }

        /// <summary>
        /// Same index-based copy as the other ToList overloads.
        /// </summary>
        public static IList<MediaData.IMediaData> ToList(this MediaData.IMediaDataList list)
        {
            var l = new List<MediaData.IMediaData>();
            for (var i = 0; i < list.Count; i++)
            {
                l.Add(list[i]);
            }
            return l;
        }

        /// <summary>
        /// Same index-based copy as the other ToList overloads.
        /// </summary>
        public static IList<MediaData.IMediaStructure> ToList(this MediaData.IMediaStructureList list)
        {
            var l = new List<MediaData.IMediaStructure>();
            for (var i = 0; i < list.Count; i++)
            {
                l.Add(list[i]);
            }
            return l;
        }

        /// <summary>
        /// Same index-based copy as the other ToList overloads.
        /// </summary>
        public static IList<MediaData.IMediaTypeStructure> ToList(this MediaData.IMediaTypeStructureList list)
        {
            var l = new List<MediaData.IMediaTypeStructure>();
            for (var i = 0; i < list.Count; i++)
            {
                l.Add(list[i]);
            }
            return l;
        }

        /// <summary>
        /// Rebuilds each entry as a new Utils.Parameter from the keys returned by Keys() and the
        /// indexer value for each key, so the order of the result follows Keys().
        /// </summary>
        public static IList<Utils.IParameter> ToList(this Utils.IParameterList parameterList)
        {
            return parameterList.Keys().ToList().Select(key => new Utils.Parameter(key, parameterList[key])
            ).Cast<Utils.IParameter>().ToList();
        }

        /// <summary>
        /// Same index-based copy as the other ToList overloads, producing plain strings.
        /// </summary>
        public static IList<string> ToList(this Utils.IStringList stringList)
        {
            var l = new List<string>();
            for (var i = 0; i < stringList.Count; i++)
            {
                l.Add(stringList[i]);
            }
            return l;
        }

        /// <summary>
        /// Same index-based copy as the other ToList overloads, producing untyped objects.
        /// </summary>
        public static IList<object> ToList(this Utils.IObjectList list)
        {
            var l = new List<object>();
            for (var i = 0; i < list.Count; i++)
            {
                l.Add(list[i]);
            }
            return l;
        }
    }
}
