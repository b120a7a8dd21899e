using System.Diagnostics;
using System.Threading;
using Quarevia.SDK.Commons.DeviceCommand;
using Quarevia.SDK.Commons.DeviceCommand.Factories;
using Xunit;

namespace Quarevia.Tests.Commons
{
    public class DeviceCommandTests
    {
        [Fact]
        public void DelayedCommand_RunsOnlyAfterItsDelay()
        {
            var manager = new DeviceCommandManager();
            var runs = new SemaphoreSlim(0);
            var watch = Stopwatch.StartNew();
            manager.CreateNewCommand(new DeviceCommandParametersFactory().Create((s, e) => runs.Release(), null, DeviceCommandState.Delayed, 400));
            try
            {
                manager.UnlockThread();
                Assert.True(runs.Wait(5000));
                Assert.True(watch.ElapsedMilliseconds >= 350, watch.ElapsedMilliseconds + " ms");
                Assert.False(runs.Wait(150));
                Assert.True(runs.Wait(5000));
            }
            finally
            {
                manager.Finish();
            }
        }

        [Fact]
        public void ManualCommand_RunsOnlyWhenAsked_WithItsParameters()
        {
            var manager = new DeviceCommandManager();
            var runs = new SemaphoreSlim(0);
            var executed = new SemaphoreSlim(0);
            object[] received = null;
            var command = manager.CreateNewCommand(new DeviceCommandParametersFactory().Create((s, e) => { received = e.Parameter; runs.Release(); },
                (s, e) => executed.Release(), DeviceCommandState.Manual));
            try
            {
                manager.UnlockThread();
                Assert.False(runs.Wait(300));
                command.ExecuteNewCommand("read", 7);
                Assert.True(executed.Wait(5000));
                Assert.Equal(new object[] { "read", 7 }, received);
                Assert.True(runs.Wait(0));
                Assert.False(runs.Wait(300));
            }
            finally
            {
                manager.Finish();
            }
        }
    }
}
