/*
 * Checks BaseCardReaderDevice built with a device manager factory that returns null, covering the
 * mapping from state to type and message and the error path of a media request on a reader without
 * a device manager.
 */
using System.Threading.Tasks;
using Quarevia.SDK.CardReader.Commons.CardReaderDevice;
using Quarevia.SDK.CardReader.Commons.DeviceManager;
using Quarevia.SDK.CardReader.Commons.DeviceManager.Factories;
using Quarevia.SDK.CardReader.Contracts.Exceptions;
using Quarevia.SDK.CardReader.Contracts.ReaderData;
using Quarevia.SDK.CardReader.Contracts.ReaderState;
using Quarevia.SDK.Commons.DeviceCommand;
using Quarevia.SDK.Commons.DeviceCommand.Factories;
using Xunit;

namespace Quarevia.Tests.Commons
{
    public class ReaderStateTests
    {
        /// <summary>
        /// Create returns null, leaving the device without a device manager; both tests depend on
        /// that.
        /// </summary>
        class NoDeviceManagerFactory : IDeviceManagerFactory
        {
            public IDeviceManager Create(ILoggingService loggingService) => null;
        }

        // The type of a state and its message (from the ResourcesStrings resources)
        [Theory]
        [InlineData(StateOfCardReader.Close, StateOfCardReaderType.Deactivate, "Lecteur fermé")]
        [InlineData(StateOfCardReader.CardNotAuthenticate, StateOfCardReaderType.Activate, "Support non authentifié")]
        [InlineData(StateOfCardReader.SecurityReaderAccess, StateOfCardReaderType.Error, "Echec d'authentification de sécurité")]
        [InlineData((StateOfCardReader)150, StateOfCardReaderType.Activate, "État inconnu (150)")]
        public void StateDetail_GivesTypeAndMessage(StateOfCardReader state, StateOfCardReaderType type, string message)
        {
            var manager = new DeviceCommandManager();
            var device = new BaseCardReaderDevice(manager, new DeviceCommandParametersFactory(), new NoDeviceManagerFactory());
            // A value outside the named states, 150 in the last case, still gets a detail: type
            // Activate and a message that carries the number.
            var detail = device.GetStateDetail(state);
            Assert.Equal(type, detail.TypeOfState);
            Assert.Equal(message, detail.Message);
        }

        // Media information asked of a reader without device manager: the exception callback, not an empty media as success
        [Fact]
        public void GetMediaInformation_NotInitialised_CallsTheExceptionCallback()
        {
            var manager = new DeviceCommandManager();
            var device = new BaseCardReaderDevice(manager, new DeviceCommandParametersFactory(), new NoDeviceManagerFactory());
            // Either callback completes the task, and TrySetResult keeps a second call from
            // throwing. If media information arrives first, the type check below fails.
            var result = new TaskCompletionSource<object>();
            try
            {
                device.Open(null, null);
                device.GetMediaInformation((s, e) => result.TrySetResult(e.MediaInformation), (s, e) => result.TrySetResult(e.Exception));
                Assert.True(result.Task.Wait(20000));
                Assert.IsType<NotInitializedException>(result.Task.Result);
            }
            finally
            {
                manager.Finish();
            }
        }
    }
}
