/*
 * Drives a DeviceCommandManager and its worker thread through manual and delayed commands. Manual
 * commands run only when asked, delayed ones repeat on a timer, and the manager's wait follows the
 * shortest delay. Each test registers callbacks that record parameters, times or semaphore
 * releases and waits on them with 20-second limits. Each test also calls Finish in finally, so no
 * worker keeps running after the test.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Quarevia.SDK.Commons.DeviceCommand;
using Quarevia.SDK.Commons.DeviceCommand.Factories;
using Xunit;

namespace Quarevia.Tests.Commons
{
    public class DeviceCommandTests
    {
        // A delayed command runs after each delay with the parameters of the last command asked; CommandExecuted only follows the commands asked
        [Fact]
        public void DelayedCommand_RunsAfterEachDelay_WithTheLastParameters()
        {
            var manager = new DeviceCommandManager();
            var runs = new SemaphoreSlim(0);
            var watch = Stopwatch.StartNew();
            var runTimes = new ConcurrentQueue<long>();
            var executed = 0;
            object[] received = null;
            // received is overwritten on every run, so after the timed runs it still shows which
            // parameters those runs were given.
            var command = manager.CreateNewCommand(new DeviceCommandParametersFactory().Create((s, e) => { received = e.Parameter; runTimes.Enqueue(watch.ElapsedMilliseconds); runs.Release(); },
                (s, e) => Interlocked.Increment(ref executed), DeviceCommandState.Manual));
            try
            {
                command.ExecuteNewCommand("open");
                // This first run comes from the manual request, and it is awaited before switching
                // to Delayed so that the later releases can only be timed runs.
                Assert.True(runs.Wait(20000));
                var delayedFrom = watch.ElapsedMilliseconds;
                command.SetState(DeviceCommandState.Delayed, 400);
                Assert.True(runs.Wait(20000) && runs.Wait(20000));
                var times = runTimes.ToArray();
                // Each timed run must come at least 390 ms after the previous mark, allowing 10 ms
                // below the 400 ms delay; the recorded times appear in the failure message.
                Assert.True(times[1] - delayedFrom >= 390 && times[2] - times[1] >= 390, string.Join(",", times));
                Assert.Equal(new object[] { "open" }, received);
                Assert.Equal(1, executed);
            }
            finally
            {
                manager.Finish();
            }
        }

        // The manager waits for the shortest delay of its commands, and takes commands again once started after Finish
        [Fact]
        public void DelayedCommands_RunAfterTheShortestDelay_AndAgainAfterFinish()
        {
            var manager = new DeviceCommandManager();
            var runs = new SemaphoreSlim(0);
            var watch = Stopwatch.StartNew();
            var runTimes = new ConcurrentQueue<long>();
            var factory = new DeviceCommandParametersFactory();
            var fast = manager.CreateNewCommand(factory.Create((s, e) => { runTimes.Enqueue(watch.ElapsedMilliseconds); runs.Release(); }, (s, e) => { }, DeviceCommandState.Manual));
            var slow = manager.CreateNewCommand(factory.Create((s, e) => { }, (s, e) => { }, DeviceCommandState.Manual));
            try
            {
                // slow is set first, so if the manager kept waiting its 4000 ms, fast's runs would
                // be seconds apart and the 2000 ms bound below would fail.
                slow.SetState(DeviceCommandState.Delayed, 4000);
                fast.SetState(DeviceCommandState.Delayed, 100);
                Assert.True(runs.Wait(20000) && runs.Wait(20000) && runs.Wait(20000));
                var times = runTimes.ToArray();
                Assert.True(times[2] - times[1] < 2000, string.Join(",", times));

                fast.SetState(DeviceCommandState.Manual);
                manager.Finish();
                // The sleep lets a run already under way finish, and the loop then empties the
                // semaphore, so the last wait passes only on a run caused by ExecuteNewCommand
                // after Finish.
                Thread.Sleep(500);
                while (runs.Wait(0))
                {
                }
                fast.ExecuteNewCommand();
                Assert.True(runs.Wait(20000));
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
                // With the thread unlocked and the command Manual, nothing may run within 300 ms.
                manager.UnlockThread();
                Assert.False(runs.Wait(300));
                command.ExecuteNewCommand("read", 7);
                Assert.True(executed.Wait(20000));
                Assert.Equal(new object[] { "read", 7 }, received);
                // By the time executed is released, the run callback has already released runs, so
                // Wait(0) succeeds at once and no second run follows.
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
