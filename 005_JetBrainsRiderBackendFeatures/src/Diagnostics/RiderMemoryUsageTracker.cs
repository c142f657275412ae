/*
 * Samples the memory use of the backend process and of other registered process kinds, and turns
 * the samples into histograms for usage statistics and quantile aggregators for logging. When the
 * solution load finishes, the tracker starts two background loops. The tracking loop registers a
 * provider for the current process, then repeatedly asks every registered provider for a snapshot
 * and merges it into a per-kind accumulator. The reporting loop waits five minutes, then drains
 * each kind's histograms into the statistics collector every hour. Multi-session providers
 * register themselves once the tracker is resolved, and when the component ends, each kind's peak
 * working set is logged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Logging;
using JetBrains.Application.Parts;
using JetBrains.Collections;
using JetBrains.Collections.Synchronized;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.DocumentManagers;
using JetBrains.Extension;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks.Listeners;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.Util;
using JetBrains.UsageStatistics.Util.Histogram;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Logging;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderMemoryUsageTracker : ISolutionLoadTasksAfterDoneListener2
{
  public enum MemoryConsumptionKind
  {
    WorkingSet,
    ManagedMemory
  }

  public enum RiderProcess
  {
    RiderBackend,
    RoslynWorker,
    MsBuildWorker,
    DebuggerWorker
  }

  private static readonly ILogger ourLogger = Logger.GetLogger<RiderMemoryUsageTracker>();

  /// <summary>
  /// A provider may return null when it has nothing to report; the tracker skips null snapshots
  /// without marking the kind as having data.
  /// </summary>
  public interface IRiderProcessMemoryUsageProvider
  {
    RiderProcess ProcessKind { get; }

    [ItemCanBeNull]
    ValueTask<RiderProcessMemoryUsageInfo?> GetMemoryUsageInfoAsync(Lifetime lifetime);
  }

  /// <summary>
  /// Base for process kinds that run as several sessions at once. Each figure is the maximum across
  /// sessions, not their sum, so it reflects the largest session: sessions at 300 MB and 500 MB
  /// working set report 500 MB.
  /// </summary>
  public abstract class MultipleSessionsMemoryUsageProvider<TSession> : ISolutionLoadTasksAfterDoneListener2, IRiderProcessMemoryUsageProvider
  {
    private readonly Lifetime myComponentLifetime;
    private readonly ILazy<RiderMemoryUsageTracker> myLazyTracker;

    protected MultipleSessionsMemoryUsageProvider(Lifetime componentLifetime, ILazy<RiderMemoryUsageTracker> lazyTracker)
    {
      myComponentLifetime = componentLifetime;
      myLazyTracker = lazyTracker;
    }

    // Get into the list of available providers as soon as possible
    IEnumerable<SolutionLoadTasksListenerExecutionStep> ISolutionLoadTasksAfterDoneListener2.OnSolutionLoadAfterDone(
      OuterLifetime loadLifetime)
    {
      // The tracker is requested lazily through the load pipeline, and Result is read only after
      // the request has been yielded back to the loader. Registration is tied to this component's
      // lifetime, not to the load lifetime.
      var trackerRequest = SolutionLoadTasksListenerExecutionStep.GetILazyValueRequest(myLazyTracker);
      yield return trackerRequest;
      trackerRequest.Result.RegisterProcess(myComponentLifetime, this);
    }

    public async ValueTask<RiderProcessMemoryUsageInfo?> GetMemoryUsageInfoAsync(Lifetime lifetime)
    {
      var peakWorkingSet = 0L;
      var workingSet = 0L;
      var managedMemory = 0L;

      foreach (var session in await GetSessionsAsync(lifetime))
      {
        // A failing session is skipped so the others still count, but once the lifetime has
        // terminated, ThrowIfNotAlive turns the failure into cancellation.
        try
        {
          var info = await GetSessionMemoryUsageInfoAsync(lifetime, session);
          workingSet = Math.Max(workingSet, info.WorkingSet);
          managedMemory = Math.Max(managedMemory, info.ManagedMemory);
          peakWorkingSet = Math.Max(peakWorkingSet, info.PeakWorkingSet);
        }
        catch (Exception)
        {
          lifetime.ThrowIfNotAlive();
        }
      }

      // No sessions, or all-zero figures, yield null so that Update ignores this sample.
      if (workingSet == 0 && managedMemory == 0 && peakWorkingSet == 0)
        return null;
      return new RiderProcessMemoryUsageInfo(workingSet, managedMemory, peakWorkingSet);
    }

    public abstract RiderProcess ProcessKind { get; }

    protected abstract Task<IEnumerable<TSession>> GetSessionsAsync(Lifetime lifetime);

    protected abstract ValueTask<RiderProcessMemoryUsageInfo> GetSessionMemoryUsageInfoAsync(Lifetime lifetime, TSession process);
  }

  /// <summary>
  /// Reads the figures synchronously and never returns null. GC.GetTotalMemory is called without
  /// forcing a collection, so the managed figure is cheap and approximate.
  /// </summary>
  public class CurrentProcessMemoryUsageProvider : IRiderProcessMemoryUsageProvider
  {
    public CurrentProcessMemoryUsageProvider(RiderProcess process)
    {
      ProcessKind = process;
    }

    public RiderProcess ProcessKind { get; }

    public ValueTask<RiderProcessMemoryUsageInfo> GetMemoryUsageInfoAsync(Lifetime lifetime)
    {
      var process = Process.GetCurrentProcess();

      return new ValueTask<RiderProcessMemoryUsageInfo>(new RiderProcessMemoryUsageInfo(
        process.WorkingSet64,
        GC.GetTotalMemory(forceFullCollection: false),
        process.PeakWorkingSet64));
    }
  }

  /// <summary>
  /// Accumulates samples for one process kind. The histograms are emptied by each report, while
  /// PeakWorkingSet only grows and is never reset.
  /// </summary>
  private class CollectionInfoPerProcess
  {
    public CollectionInfoPerProcess(Lifetime lifetime, string name, ILogger logger)
    {
      WorkingSetHistogram = new Histogram(ourPartitioning);
      // Aggregator names combine the kind's name with a suffix, for example
      // "RoslynWorker_WorkingSet".
      WorkingSetWatchdog = new DataSizePerformanceAggregator(lifetime, logger, name + "_WorkingSet").WithDefaultQuantiles();
      ManagedMemoryHistogram = new Histogram(ourPartitioning);
      ManagedMemoryWatchdog = new DataSizePerformanceAggregator(lifetime, logger, name + "_ManagedMemory").WithDefaultQuantiles();
    }

    public bool HasData { get; private set; }

    public long PeakWorkingSet { get; private set; }

    public readonly Histogram WorkingSetHistogram;
    public readonly DataSizePerformanceAggregator WorkingSetWatchdog;

    public readonly Histogram ManagedMemoryHistogram;
    public readonly DataSizePerformanceAggregator ManagedMemoryWatchdog;

    public void Update([CanBeNull] RiderProcessMemoryUsageInfo? info)
    {
      if (info is null)
        return;
      // HasData becomes true on the first non-null sample, and the reporting loop uses it to skip
      // kinds that have never been sampled.
      HasData = true;
      WorkingSetHistogram.AddEvent(info.WorkingSet);
      WorkingSetWatchdog.AddValue(info.WorkingSet);
      ManagedMemoryHistogram.AddEvent(info.ManagedMemory);
      ManagedMemoryWatchdog.AddValue(info.ManagedMemory);
      PeakWorkingSet = Math.Max(PeakWorkingSet, info.PeakWorkingSet);
    }
  }

  [CounterUsagesCollector(Instantiation.DemandAnyThreadSafe)]
  public class StatisticsCollector : CounterUsagesCollector
  {
    private readonly Lazy<EventId3<RiderProcess, MemoryConsumptionKind, IList<long>>> myConsumptionEvent;
    private readonly EventLogGroup myGroup;

    public StatisticsCollector(FeatureUsageLogger featureUsageLogger)
    {
      // Group version 2. Both events are registered, but only "measured" is logged by this class.
      myGroup = new EventLogGroup("dotnet.memory.consumption", "Memory consumption", 2, featureUsageLogger);
      var configuration = myGroup.RegisterEvent("histogram_configured", "Defines the upper thresholds for histogram buckets in bytes. The last bucket is unbounded", EventFields.LongList("buckets", "Upper bounds for each histogram bucket in bytes. The last bucket is unbounded"));
      var consumptionEvent = myGroup.RegisterEvent("measured", "Periodically reports memory usage as a histogram", EventFields.Enum<RiderProcess>("process", "Process for which memory usage is measured: RoslynWorker, Rider.Backend, or MsBuildWorker"), EventFields.Enum<MemoryConsumptionKind>("kind", "Specifies the kind of memory being measured"), EventFields.LongList("buckets", "Memory usage histogram data. See 'histogram_configured' for thresholds in bytes"));

      // The Lazy only hands back the event that was already registered above.
      myConsumptionEvent = new Lazy<EventId3<RiderProcess, MemoryConsumptionKind, IList<long>>>(() => consumptionEvent);
    }

    public override EventLogGroup GetGroup() => myGroup;

    public void SubmitHistogramSnapshot(RiderProcess process, MemoryConsumptionKind kind, IList<long> histogram)
    {
      myConsumptionEvent.Value.Log(process, kind, histogram);
    }
  }

  /// <summary>
  /// One bucket layout is shared by every histogram, so snapshots from different kinds and kinds of
  /// memory line up bucket for bucket.
  /// </summary>
  private static readonly BucketsPartitioning ourPartitioning = GenerateHistogram();

  /// <summary>
  /// Keyed by process kind, so several providers of the same kind feed the same accumulator.
  /// </summary>
  private readonly ConcurrentDictionary<RiderProcess, CollectionInfoPerProcess> myProcessMemoryUsageInfo = new();
  private readonly SynchronizedSet<IRiderProcessMemoryUsageProvider> myProcesses = new();
  private Lifetime myComponentLifetime;
  private ILazy<StatisticsCollector> myLazyCollector;

  public RiderMemoryUsageTracker(Lifetime componentLifetime, ILazy<StatisticsCollector> lazyCollector)
  {
    myComponentLifetime = componentLifetime;
    myLazyCollector = lazyCollector;
  }

  public void RegisterProcess(Lifetime lifetime, IRiderProcessMemoryUsageProvider provider)
  {
    myProcesses.Add(lifetime, provider);
  }

  /// <summary>
  /// Providers are polled one after another. Errors are handled per provider, so one failure does
  /// not stop the rest.
  /// </summary>
  public async Task FlushAsync()
  {
    foreach (var provider in myProcesses)
    {
      await TrackMemoryForProcessAsyncSafe(myComponentLifetime, provider);
    }
  }

  private CollectionInfoPerProcess GetUsageInfoPerProcess(RiderProcess process)
  {
    // The lifetime is passed as the factory argument instead of being captured, and the
    // accumulator's aggregators are bound to the component lifetime.
    return myProcessMemoryUsageInfo.GetOrAdd(process, (kind, lt) => new CollectionInfoPerProcess(lt, ToPerforatorName(kind), ourLogger), myComponentLifetime);
  }

  /// <summary>
  /// Any enum value not listed here throws, so a new RiderProcess member needs a case here.
  /// </summary>
  private static string ToPerforatorName(RiderProcess process)
  {
    return process switch
    {
      RiderProcess.RiderBackend => "Rider.Backend",
      RiderProcess.RoslynWorker => "RoslynWorker",
      RiderProcess.MsBuildWorker => "MsBuildWorker",
      RiderProcess.DebuggerWorker => "DebuggerWorker",
      _ => throw new ArgumentOutOfRangeException(nameof(process), process, null)
    };
  }

  private static BucketsPartitioning GenerateHistogram()
  {
    // Three ranges are given as gigabyte pairs (15, 1), (50, 5) and (100, 10). The event
    // description says the last resulting bucket is unbounded.
    return HistogramUtil.CreateBuckets(
      (NumberUtil.Gigabytes(15), NumberUtil.Gigabytes(1)),
      (NumberUtil.Gigabytes(50), NumberUtil.Gigabytes(5)),
      (NumberUtil.Gigabytes(100), NumberUtil.Gigabytes(10)));
  }

  IEnumerable<SolutionLoadTasksListenerExecutionStep> ISolutionLoadTasksAfterDoneListener2.OnSolutionLoadAfterDone(
    OuterLifetime loadLifetime)
  {
    // Both loops start only after the solution load tasks are done. No steps are returned, so
    // loading is not held up.
    StartTracking();
    StartReporting();
    myComponentLifetime.TryOnTermination(LogPeakWorkingSet);
    return EmptyList<SolutionLoadTasksListenerExecutionStep>.Enumerable;
  }

  private void LogPeakWorkingSet()
  {
    foreach (var (process, usage) in myProcessMemoryUsageInfo)
    {
      ourLogger.LogMeasurement(ToPerforatorName(process) + "_PeakWorkingSet", usage.PeakWorkingSet, MetricUnit.Bytes);
    }
  }

  private void StartReporting()
  {
    ShellLifetimes.StartBackgroundAsync(myComponentLifetime, async () =>
    {
      // The first report comes five minutes after start and the next ones come hourly. Drain
      // empties each histogram, so every report covers only the samples since the previous one.
      await Task.Delay(5.Minutes());

      while (true)
      {
        // The collector is resolved again each round, and kinds without data are skipped so that
        // no empty snapshots are sent.
        var statisticsCollector = await myLazyCollector.GetValueAsync(myComponentLifetime);
        foreach (var (process, usage) in myProcessMemoryUsageInfo)
        {
          if (!usage.HasData)
            continue;
          statisticsCollector.SubmitHistogramSnapshot(process, MemoryConsumptionKind.WorkingSet, usage.WorkingSetHistogram.Drain());
          statisticsCollector.SubmitHistogramSnapshot(process, MemoryConsumptionKind.ManagedMemory, usage.ManagedMemoryHistogram.Drain());
        }

        await Task.Delay(1.Hour());
      }
      // MelbeTra disable once FunctionNeverReturns
    }).NoAwait();
  }

  private void StartTracking()
  {
    myComponentLifetime.Start(TaskScheduler.Default, async () =>
    {
      // Register current process, we want custom registration for some non-backend processes
      RegisterProcess(myComponentLifetime, new CurrentProcessMemoryUsageProvider(RiderProcess.RiderBackend));

      while (myComponentLifetime.IsAlive)
      {
        var stopwatch = LocalStopwatch.StartNew();
        // Timing the flush lets the delay below scale with how costly a round was.
        await FlushAsync();

        var stopwatchElapsed = stopwatch.Elapsed;

        // preserve at least 5 seconds between checks
        await Task.Delay(DelayBetweenChecks(stopwatchElapsed), myComponentLifetime);
      }
    }).NoAwait();
  }

  /// <summary>
  /// Without a debugger the wait is at least 5 seconds and at least 100 times the flush time: a 20
  /// ms flush gives 2 s, raised to 5 s, while a 200 ms flush gives 20 s. With a debugger attached
  /// it is always 5 seconds. It is virtual, so subclasses can change the pacing.
  /// </summary>
  protected virtual TimeSpan DelayBetweenChecks(TimeSpan stopwatchElapsed)
  {
    var minimum = 5.Seconds();

    if (!System.Diagnostics.Debugger.IsAttached)
    {
      minimum = minimum.AtLeast(stopwatchElapsed.Mul(100));
    }

    return minimum;
  }
  /// <summary>
  /// Exceptions from a provider are swallowed while the lifetime is alive. After termination they
  /// become cancellation, which propagates through FlushAsync and ends the tracking loop.
  /// </summary>
  private async ValueTask TrackMemoryForProcessAsyncSafe(Lifetime lifetime, IRiderProcessMemoryUsageProvider provider)
  {
    try
    {
      var info = await provider.GetMemoryUsageInfoAsync(lifetime);
      GetUsageInfoPerProcess(provider.ProcessKind).Update(info);
    }
    catch (Exception)
    {
      lifetime.ThrowIfNotAlive();
    }
  }

  /// <summary>
  /// Values are in bytes, as CurrentProcessMemoryUsageProvider fills them from WorkingSet64,
  /// GetTotalMemory and PeakWorkingSet64.
  /// </summary>
  public record RiderProcessMemoryUsageInfo(long WorkingSet, long ManagedMemory, long PeakWorkingSet);
}
