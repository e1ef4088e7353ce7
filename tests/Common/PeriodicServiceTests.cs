/*
 * Checks that a periodic job keeps running at its interval after one run throws, using a subclass
 * whose first run fails.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Common.Helpers;
using Common.PeriodicServices;
using Xunit;

namespace ServicePro.Tests.CommonData
{
    public class PeriodicServiceTests
    {
        /// <summary>A periodic job whose first run throws.</summary>
        class FirstRunFails : PeriodicService
        {
            public int Runs;
            public override bool IsAbleToRun => true;
            protected override Task<bool> StartAction() => Task.FromResult(true);
            protected override Task<bool> StopAction() => Task.FromResult(true);
            /// <summary>
            /// Counts every run. The first run throws synchronously rather than returning a faulted
            /// task.
            /// </summary>
            protected override Task RunAction() => ++Runs == 1 ? throw new InvalidOperationException() : Task.CompletedTask;
        }

        [Fact]
        public async Task AFailedRunIsFollowedByTheNextAtTheInterval()
        {
            var service = new FirstRunFails();
            Assert.True(await service.Start(5, 1, new AppSettings(), minimumSeconds: 1));

            var waited = Stopwatch.StartNew();
            // Polls every 100 ms for a second run and gives up after 20 seconds, so a stalled
            // service fails the assertion instead of hanging the test.
            while (service.Runs < 2 && waited.Elapsed < TimeSpan.FromSeconds(20))
                await Task.Delay(100);
            Assert.True(await service.Stop());
            Assert.True(service.Runs >= 2, $"runs: {service.Runs}");
        }
    }
}
