/*
 * Runs ManagedHostFinder discovery and checks the order of its events. Recorder subscribes to all
 * four events before StartDiscovery and appends each one under a lock, so entries from different
 * threads don't collide. Its two reset events let a test wait for completion with a timeout or
 * check that a stop was signalled.
 */
using System.Collections.Generic;
using System.Threading;
using HostDiscoveryUtilityCLIWrapper;
using Xunit;

namespace LEDDisplayManagement.Tests
{
    public class HostFinderTests
    {
        // Records the finder's events in the order they arrive.
        private sealed class Recorder
        {
            public readonly List<string> Events = new List<string>();
            /// <summary>
            /// Set by the completion handler, so a test can wait on it with a timeout instead of
            /// sleeping.
            /// </summary>
            public readonly ManualResetEventSlim Completed = new ManualResetEventSlim();
            public readonly ManualResetEventSlim Stopped = new ManualResetEventSlim();

            public Recorder(ManagedHostFinder finder)
            {
                finder.OnStartDiscoveryEvent += (s, e) => this.Add("started");
                finder.OnHostDiscoveredEvent += (s, e) => this.Add(e.HostIP + " " + e.ModelName);
                finder.OnDiscoveryCompletedEvent += (s, e) => { this.Add("completed"); this.Completed.Set(); };
                finder.OnStopDiscoveryEvent += (s, e) => { this.Add("cancelled=" + e.IsCancelled); this.Stopped.Set(); };
            }

            private void Add(string entry)
            {
                lock (this.Events)
                {
                    this.Events.Add(entry);
                }
            }
        }

        [Fact]
        public void Discovery_ReportsHostsThatFitTheFilterThenCompletes()
        {
            using (ManagedHostFinder finder = new ManagedHostFinder())
            {
                finder.Initialize();
                // The recorder subscribes before StartDiscovery so that the started event is not
                // missed.
                Recorder recorder = new Recorder(finder);

                finder.StartDiscovery();
                Assert.True(recorder.Completed.Wait(5000));
                // Stopping after completion still raises the stop event, which reports IsCancelled
                // as true.
                finder.StopDiscovery();

                Assert.Equal(new[] { "started", "127.0.0.1 Lobby Wall", "127.0.0.2 Hall Wall", "completed", "cancelled=True" }, recorder.Events);
            }
        }

        [Fact]
        public void StopDiscovery_EndsTheSearchEarly()
        {
            using (ManagedHostFinder finder = new ManagedHostFinder())
            {
                finder.Initialize();
                // The filter is set before starting. Because the stop follows StartDiscovery at
                // once, no host is reported.
                finder.SetSearchFilter("[LED S/Box]", "LFD");
                Recorder recorder = new Recorder(finder);

                finder.StartDiscovery();
                finder.StopDiscovery();

                Assert.True(recorder.Stopped.IsSet);
                // The 500 ms wait shows that completion does not arrive late after the stop.
                Assert.False(recorder.Completed.Wait(500));
                Assert.DoesNotContain(recorder.Events, x => x.StartsWith("127."));
            }
        }
    }
}
