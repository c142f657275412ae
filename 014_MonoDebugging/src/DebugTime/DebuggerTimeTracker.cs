/*
 * Records the intervals during which the debugger is stopped, for one session, and answers queries
 * about those intervals over a time range. Once the core library has loaded, and for as long as
 * the ShowElapsedTimeBetweenDebuggerStops option is true, each provider's opened and closed events
 * feed the shared storage accessor, every provider is started, and a background loop prunes old
 * data. When the option's lifetime ends, the accessor is reset. Calculate first waits for the
 * longest provider delay, so that events still in flight reach storage, and then hands the range
 * and calculator to the accessor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.DebugTime.Calculators;
using Mono.Debugging.DebugTime.IntervalProviders;
using Mono.Debugging.DebugTime.Models;
using Mono.Debugging.DebugTime.Storage.Accessor;
using Mono.Debugging.Utils;

namespace Mono.Debugging.DebugTime
{
  [DebuggerSessionComponent(typeof(DebuggerType))]
  public class DebuggerTimeTracker
  {
    /// <summary>
    /// Serves both as the pause between cleanups and as the age limit: each pass drops data older
    /// than 90 seconds before the moment it runs.
    /// </summary>
    private static readonly TimeSpan CLEAN_PERIOD = TimeSpan.FromSeconds(90);
    private readonly Lifetime mySessionLifetime;

    private readonly IReadOnlyCollection<IDebugIntervalsProvider> myDebugIntervalProviders;
    private readonly IntervalsStorageAccessor myStorageAccessor;
    private readonly ILogger myLogger = Logger.GetLogger<DebuggerTimeTracker>();

    public DebuggerTimeTracker(Lifetime sessionLifetime, IDebuggerSession debuggerSession,
      IEnumerable<IDebugIntervalsProvider> debugIntervalProviders)
    {
      mySessionLifetime = sessionLifetime;
      myStorageAccessor = new IntervalsStorageAccessor(sessionLifetime);
      myDebugIntervalProviders = debugIntervalProviders.ToArray();

      debuggerSession.OnCorLibLoaded(_ =>
      {
        using (PerfStatCookie.MeasureScope("DebuggerTimeTracker.OnCorLibLoaded"))
          debuggerSession.Options.ShowElapsedTimeBetweenDebuggerStops.WhenTrue(mySessionLifetime, lifetime =>
          {
            // Turning the option off discards all recorded intervals, so turning it back on starts
            // from an empty store.
            lifetime.OnTermination(() => myStorageAccessor.Reset());

            foreach (var provider in myDebugIntervalProviders)
            {
              // Subscriptions are made before Start, so that events a provider raises while
              // starting still reach storage.
              provider.IntervalOpened.Advise(lifetime, ProcessIntervalOpened);
              provider.IntervalClosed.Advise(lifetime, ProcessIntervalClosed);
              provider.Start(lifetime);
            }

            // Runs as a fire-and-forget task, and its loop stops once the option's lifetime ends.
            Clean(lifetime).NoAwait();
          });
      });
    }

    public async Task<long?> Calculate(
      Lifetime queryLifetime, long from, long to, IDebugTimeCalculator calculator)
    {
      // An empty range where from equals to is accepted.
      if (from > to) throw new ArgumentException("from must be <= to");
      // A null result means no providers exist, which is distinct from a calculated value of zero.
      if (myDebugIntervalProviders.IsEmpty()) return null;

      // The wait is bound to both lifetimes, so it is tied to whichever of the session or the
      // query ends first.
      var jointLifetime = Lifetime.Intersect(mySessionLifetime, queryLifetime);
      await WaitForEventPropagation(jointLifetime);

      return myStorageAccessor.Calculate(queryLifetime, from, to, calculator);
    }

    private Task WaitForEventPropagation(Lifetime lifetime)
    {
      // Takes the largest delay among all providers; First cannot fail here because Calculate
      // returns early when there are no providers.
      var delay = myDebugIntervalProviders.Select(x => x.GetDelay()).OrderByDescending(x => x).First();
      myLogger.WhenTrace()?.Log($"Time to wait for event propagation: {delay.TotalMilliseconds}");
      return Task.Delay(delay, lifetime);
    }

    private void ProcessIntervalOpened(IntervalBorder border) => myStorageAccessor.IntervalOpened(border);

    private void ProcessIntervalClosed(IntervalBorder border) => myStorageAccessor.IntervalClosed(border);

    private async Task Clean(Lifetime lifetime)
    {
      // Converted once, so it can be subtracted directly from Stopwatch timestamps.
      var qpcTicks = CLEAN_PERIOD.ToQpcTicks();
      while (lifetime.IsAlive)
      {
        await Task.Delay(CLEAN_PERIOD, lifetime).ConfigureAwait(false);

        // The cut point lies one clean period before the current timestamp; data older than that
        // is dropped.
        var cutTime = Stopwatch.GetTimestamp() - qpcTicks;
        // Exceptions from a cleanup pass are caught and logged, so one failure does not end the
        // loop.
        Logger.Catch(() => myStorageAccessor.CleanBefore(cutTime));
      }
    }
  }
}
