/*
 * Once the UI smoothness toolkit setting is on, records the per-thread stopwatches reported
 * through UiSmoothnessToolkit.CheckForInterruptCalled. It asks the client to collect a backend
 * dump when some thread stays past 500 ms for longer than CollectDumpDelay. Stopwatches sit in a
 * prime-sized array of separately locked dictionaries keyed by thread, which spreads contention
 * among reporting threads. A background loop polls every 100 ms, and the array is published
 * through a volatile field that is null while the feature is disabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Concurrency;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
public class RiderUiSmoothnessToolkitWatchdog : RiderWatchdogListenerBase
{
  private readonly RdShellModel myRdShellModel;
  private readonly IProperty<TimeSpan> myDeltaProperty;
  private readonly Stopwatch myLastDumpStopwatch = Stopwatch.StartNew();
  /// <summary>
  /// Null outside the enable lifetime; readers copy it to a local before use.
  /// </summary>
  private volatile Dictionary<Thread, LocalStopwatch>[]? myBuckets;

  public RiderUiSmoothnessToolkitWatchdog(Lifetime lifetime, ISettingsStore settingsStore, RdShellModel rdShellModel)
    : base(lifetime, settingsStore)
  {
    myRdShellModel = rdShellModel;
    myDeltaProperty = GetMillisecondsTimeoutProperty((RiderPrimaryThreadWatchdogSettings key) => key.CollectDumpDelay);

    GetBindProperty((RiderPrimaryThreadWatchdogSettings settings) => settings.IsUiSmoothnessToolkitEnabled).WhenTrue(lifetime, Enable);
  }

  private void Enable(Lifetime lifetime)
  {
    // With 12 processors this gives max(12, 8) = 12 and then the prime 13; with 4 processors it
    // gives 8 and then 11.
    int expectedParallelism = PrimeFinder.NextPrime((int)Math.Max(ProcessorUtil.GetProcessorCountWithAffinityMask(), 8u));
    var buckets = new Dictionary<Thread, LocalStopwatch>[expectedParallelism];
    for (int index = 0; index < buckets.Length; index++)
    {
      buckets[index] = new Dictionary<Thread, LocalStopwatch>(capacity: 1);
    }

    // Publishes the buckets for exactly the enable lifetime and clears them when it ends.
    lifetime.Bracket(() => myBuckets = buckets, () => myBuckets = null);

    UiSmoothnessToolkit.CheckForInterruptCalled.Advise(lifetime, stopwatch =>
    {
      var thread = Thread.CurrentThread;
      var bucket = TryGetBucket(thread);
      if (bucket is null)
      {
        return;
      }

      lock (bucket)
      {
        // A value records or replaces this thread's stopwatch, and null removes the thread's
        // entry.
        if (stopwatch != null)
        {
          bucket[thread] = stopwatch.GetValueOrDefault();
        }
        else
        {
          bucket.Remove(thread);
        }
      }
    });

    UiSmoothnessToolkit.Enable(lifetime);

    // Restarting the stopwatch here means the delay is measured from enabling, not from
    // construction.
    ShellLifetimes.StartBackgroundAsync(lifetime, async () =>
    {
      myLastDumpStopwatch.Restart();
      while (lifetime.IsAlive)
      {
        await Task.Delay(TimeSpan.FromMilliseconds(100), lifetime);
        // The timer restarts whenever no thread is over the limit, so the delay measures unbroken
        // lagging time; with the 10 s default, a dump needs more than 10 s of polls that each see
        // a lagging thread.
        if (!ShouldMakeThreadDumps())
        {
          myLastDumpStopwatch.Restart();
          continue;
        }

        var currentCollectDumpDelay = myDeltaProperty.Value;
        if (myLastDumpStopwatch.Elapsed <= currentCollectDumpDelay)
        {
          continue;
        }

        var id = Process.GetCurrentProcess().Id;
        // Lifetime.Eternal keeps the dump request from being cancelled if the feature is disabled
        // meanwhile; the restart below spaces dumps at least one delay apart.
        myRdShellModel.CollectBackendDump.Start(Lifetime.Eternal, new CollectBackendDumpArgs(id, null), SynchronousScheduler.Instance);
        myLastDumpStopwatch.Restart();
      }
    }).NoAwait();
  }

  /// <summary>
  /// Returns true as soon as any readable bucket holds a stopwatch past 500 ms.
  /// </summary>
  private bool ShouldMakeThreadDumps()
  {
    var buckets = myBuckets;
    if (buckets is null)
    {
      return false;
    }

    foreach (var bucket in buckets)
    {
      var lockTaken = false;
      try
      {
        // A zero timeout skips a bucket that is being written instead of blocking, so that bucket
        // counts as not lagging for this poll.
        Monitor.TryEnter(bucket, 0, ref lockTaken);
        if (!lockTaken)
        {
          continue;
        }

        foreach (var (_, sw) in bucket)
        {
          if (sw.ElapsedMilliseconds > 500)
          {
            return true;
          }
        }
      }
      finally
      {
        if (lockTaken)
        {
          Monitor.Exit(bucket);
        }
      }
    }

    return false;
  }

  [CanBeNull]
  private Dictionary<Thread, LocalStopwatch>? TryGetBucket(Thread thread)
  {
    var buckets = myBuckets;
    if (buckets is null)
    {
      return null;
    }

    // Thread ids are positive, so the modulo already lands in range, and the mask clears the sign
    // bit; id 27 with 13 buckets gives 1.
    var bucketIndex = (thread.ManagedThreadId % buckets.Length) & int.MaxValue;

    return buckets[bucketIndex];
  }
}
