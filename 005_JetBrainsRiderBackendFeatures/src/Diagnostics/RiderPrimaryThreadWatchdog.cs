/*
 * Detects stalls of the primary (main) thread by having two loops race each other. Probe runs on
 * the main thread every 100 ms and stamps the time. Control runs every 200 ms on its own dedicated
 * thread and measures how long ago the last stamp was taken. Gaps over 500 ms are logged and
 * passed to the enabled listeners. Recovered gaps are fed into smoothness statistics, minus any
 * time spent under expected-inaccessibility reasons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Logging;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.RdBackend.Common.Platform;
using JetBrains.MelbeTra.TestRunner.Abstractions.Extensions;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.DataFlow;
using JetBrains.Util.DataStructures.Collections;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[ShellComponent]
public class RiderPrimaryThreadWatchdog : PrimaryThreadWatchdog
{
  /// <summary>
  /// Probe and Control are only scheduled after these delays, so a healthy main thread still shows
  /// a gap of roughly 100 ms plus scheduling time.
  /// </summary>
  private static readonly TimeSpan ourProbeInterval = TimeSpan.FromMilliseconds(100);
  private static readonly TimeSpan ourControllerInterval = TimeSpan.FromMilliseconds(200);

  private static readonly TimeSpan ourMaxSmoothnessDelta = TimeSpan.FromMilliseconds(500);

  /// <summary>
  /// Non-empty while any expected-inaccessibility reason is active; listeners are not told about
  /// stalls during that time.
  /// </summary>
  private readonly Reasons<string> myAdditionalDiagnosticsSuppressReasons;
  /// <summary>
  /// Reference count per reason string, so overlapping callers sharing one reason add it only once;
  /// accessed only on the main thread, as the asserts check.
  /// </summary>
  private readonly Dictionary<string, SuppressReasonsUnionLifetime> mySuppressReasonsLifetimes = new();

  private const string ControllerThreadName = "MainGuardAvailabilityWatchdog";

  private readonly Lifetime myLifetime;
  private readonly ILogger myLogger;

  private readonly IShellLocks myLocks;

  private readonly IComponentContainer myComponentContainer;
  private readonly IJetReadonlyList<IRiderPrimaryThreadWatchdogListener> myListeners;
  private readonly RdDispatcher myRdDispatcher;

  private readonly Stopwatch myStopwatch;
  private readonly SingleThreadExecutor myExecutor;

  /// <summary>
  /// Built only when trace logging is on at construction; otherwise only myPrimaryTaskQueueSize is
  /// maintained.
  /// </summary>
  private List<string> myPrimaryTaskQueue;
  private int myPrimaryTaskQueueSize;

  private TimeSpan myLastProbeTimestamp;
  /// <summary>
  /// Also guards the suppression stopwatch and mySuppressedDelta, which are touched from the
  /// reasons callback and the controller thread.
  /// </summary>
  private readonly object myLastProbeTimestampSync = new();

  /// <summary>
  /// Gap measured by the previous Control run; ReportStatistics reads it before it is overwritten.
  /// </summary>
  private TimeSpan myLastObservedDelta;

  private TimeSpan mySuppressedDelta = TimeSpan.Zero;
  private readonly Stopwatch mySuppressedStopwatch = new();

  private string myCurrentPrimaryTask = "";
  private readonly HotspotWatchdog myHotspotWatchdog;

  public RiderPrimaryThreadWatchdog(Lifetime lifetime,
    ILogger logger,
    IShellLocks locks,
    IComponentContainer componentContainer,
    IJetReadonlyList<IRiderPrimaryThreadWatchdogListener> listeners,
    RdDispatcher rdDispatcher)
  {
    myLifetime = lifetime;
    myLogger = logger;
    myLocks = locks;
    myComponentContainer = componentContainer;
    myListeners = listeners;
    myRdDispatcher = rdDispatcher;

    myStopwatch = Stopwatch.StartNew();

    myExecutor = new SingleThreadExecutor(lifetime, locks.Tasks, ControllerThreadName);

    myAdditionalDiagnosticsSuppressReasons =
      new Reasons<string>(lifetime, nameof(myAdditionalDiagnosticsSuppressReasons), logger, true);

    myAdditionalDiagnosticsSuppressReasons.AreEmpty.Change.Advise_HasNew(lifetime,
      areEmpty =>
      {
        // Adds the time spent while reasons were active to mySuppressedDelta once the reasons
        // become empty again; any reason appearing restarts the stopwatch.
        lock (myLastProbeTimestampSync)
          if (areEmpty.New)
          {
            mySuppressedDelta += mySuppressedStopwatch.Elapsed;
            mySuppressedStopwatch.Stop();
          }
          else
            mySuppressedStopwatch.Restart();
      });

    myHotspotWatchdog = new HotspotWatchdog(lifetime, logger, "BackendPrimaryThreadSmoothness")
      .WithDefaultQuantiles()
      .WithTotalElapsedTime();

    SubscribeForGuardQueue();

    // Both loops reschedule themselves, so starting each once keeps them running for the component
    // lifetime.
    Probe();
    Control();
  }

  public override void AddExpectedPrimaryThreadInaccessibilityReason(Lifetime lifetime, string reason)
  {
    // The first delegate runs now and the second when the lifetime ends, receiving the returned
    // union object.
    lifetime.Bracket(() =>
      {
        myLocks.AssertMainThread();
        var union = mySuppressReasonsLifetimes.GetOrCreate(reason,
          _ => new SuppressReasonsUnionLifetime(0, new LifetimeDefinition { Id = reason }));

        // MelbeTra disable once RedundantAssignment - Because no local symbols left below!
        if (union.Count++ == 0)
          myAdditionalDiagnosticsSuppressReasons.AddReason(union.Definition.Lifetime, reason);

        return union;
      },
      unionLifetime =>
      {
        var count = --unionLifetime.Count;
        if (count == 0)
        {
          // Ending the union lifetime withdraws the reason registered under it; removal lets the
          // same string start a fresh union later.
          unionLifetime.Definition.Terminate();
          mySuppressReasonsLifetimes.Remove(reason);
        }

        myLocks.AssertMainThread();
      });
  }

  private void SubscribeForGuardQueue()
  {
    var traces = myLocks.ReentrancyGuard.EnableDiagnosticTraces(myLifetime);

    // Remembers the last task the guard started, so a stall warning can name what was running.
    traces.BeforeAnyExecution.Advise(myLifetime, name => myCurrentPrimaryTask = name);

    if (myLogger.IsTraceEnabled())
    {
      myPrimaryTaskQueue = new List<string>();

      traces.WhenQueued.Advise(myLifetime, name =>
      {
        lock (myPrimaryTaskQueue)
          myPrimaryTaskQueue.Add(name);
      });

      traces.WhenExecutedFromQueue.Advise(myLifetime, name =>
      {
        lock (myPrimaryTaskQueue)
          myPrimaryTaskQueue.Remove(name);
      });
    }
    else
    {
      // Cheap counting path used when queue contents aren't traced.
      traces.WhenQueued.Advise(myLifetime, _ => Interlocked.Increment(ref myPrimaryTaskQueueSize));
      traces.WhenExecutedFromQueue.Advise(myLifetime, _ => Interlocked.Decrement(ref myPrimaryTaskQueueSize));
    }
  }

  private void Probe()
  {
    myLocks.AssertMainThread();

    lock (myLastProbeTimestampSync)
      myLastProbeTimestamp = myStopwatch.Elapsed;

    if (myLogger.IsTraceEnabled()) myLogger.Trace($"LastProbeTime: {Print(myLastProbeTimestamp)}");

    Task
      .Delay(ourProbeInterval, myLifetime)
      .ContinueWith(_ => myLocks.Tasks.StartNew(myLifetime, Scheduling.MainGuardIndispensable, Probe),
        myLifetime,
        TaskContinuationOptions.ExecuteSynchronously,
        TaskScheduler.Default);
  }

  private void Control()
  {
    TimeSpan timeSpan;
    var newTimestamp = myStopwatch.Elapsed;
    // newTimestamp is read before taking the lock, so the gap isn't inflated by lock wait.
    lock (myLastProbeTimestampSync)
      timeSpan = newTimestamp - myLastProbeTimestamp;

    if (myLogger.IsTraceEnabled()) myLogger.Trace($"ObservedDelta: {Print(timeSpan)}");

    if (timeSpan > ourMaxSmoothnessDelta)
    {
      myLogger.Warn(
        $"Primary thread didn't respond for {Print(timeSpan)} " +
        $"(CurrentTask: '{PrintCurrentPrimaryTask()}'){PrintQueue()}");

      // A paused debugger would look like a stall, so listeners are skipped while one is attached.
      if (myAdditionalDiagnosticsSuppressReasons.AreEmpty.Value && !System.Diagnostics.Debugger.IsAttached)
      {
        foreach (var listener in myListeners)
          try
          {
            if (!listener.IsEnabled)
              continue;

            listener.PrimaryThreadDoesNotRespondWithin(timeSpan);
          }
          catch (Exception ex)
          {
            myLogger.Error(ex);
          }
      }
    }
    else
    {
      // Reports the length a stall reached once the main thread responds again.
      if (myLastObservedDelta > ourMaxSmoothnessDelta)
        myLogger.Warn($"Primary thread was unresponsive for {Print(myLastObservedDelta)}");

      ReportStatistics();

      foreach (var listener in myListeners)
        try
        {
          if (!listener.IsEnabled)
            continue;

          listener.PrimaryThreadResponded();
        }
        catch (Exception ex)
        {
          myLogger.Error(ex);
        }
    }

    myLastObservedDelta = timeSpan;

    Task
      .Delay(ourControllerInterval, myLifetime)
      .ContinueWith(_ => myExecutor.Queue(Control),
        myLifetime,
        TaskContinuationOptions.ExecuteSynchronously,
        TaskScheduler.Default);
  }

  private void ReportStatistics()
  {
    TimeSpan suppressedDelta;
    lock (myLastProbeTimestampSync)
    {
      // While a suppression is still running, its share of the gap is unknown, so this cycle is
      // not recorded and the accumulated delta is kept.
      if (mySuppressedStopwatch.IsRunning)
        return;
      suppressedDelta = mySuppressedDelta;
      mySuppressedDelta = TimeSpan.Zero;
    }

    // Example: a previous gap of 800 ms with 300 ms suppressed records 500 ms; a gap of 80 ms is
    // skipped by the probe-interval check below.
    var controllableDelta = myLastObservedDelta - suppressedDelta;
    if (controllableDelta <= TimeSpan.Zero)
      return;

    if (controllableDelta <= ourProbeInterval)
      return;

    try
    {
      myHotspotWatchdog.AddValue(controllableDelta.TotalMilliseconds);
    }
    catch (Exception e)
    {
      myLogger.Error(e);
    }
  }

  private string PrintQueue()
  {
    // Falls back to the counter when names weren't collected at construction or tracing is off
    // now.
    if (myPrimaryTaskQueue == null || !myLogger.IsTraceEnabled())
      return $" QueueSize={myPrimaryTaskQueueSize}";

    lock (myPrimaryTaskQueue)
    {
      var queueString = $" Queue(Size={myPrimaryTaskQueue.Count}) : [";
      queueString += string.Join(", ", myPrimaryTaskQueue.Select(task => $"'{task}'"));
      queueString += "]";
      return queueString;
    }
  }

  [NotNull]
  private string PrintCurrentPrimaryTask()
  {
    var primaryTask = myCurrentPrimaryTask;

    // This task name is a generic dispatcher, so the name of the solution-load task it is running
    // is shown instead when available.
    if (primaryTask == "ScheduleNextSolutionLoadTask")
    {
      return GetCurrentSolutionLoadTaskName()
             ?? primaryTask;
    }

    var guardedTaskName =
      myLocks.Tasks.GuardedMainThreadScheduler.TryGetCurrentTaskName(primaryTask);
    if (guardedTaskName != null)
      return primaryTask + "::" + guardedTaskName;

    var rdActionName = myRdDispatcher.TryGetActionName(primaryTask);
    if (rdActionName != null)
      return primaryTask + "::" + rdActionName;

    return primaryTask;
  }

  [CanBeNull]
  private string GetCurrentSolutionLoadTaskName()
  {
    try
    {
      // Any failure while looking up the solution host is swallowed, because this only enriches a
      // log message.
      return myComponentContainer.TryGetComponent<SolutionHostManager>()?.TaskScheduler.CurrentTask?.Value?.TaskName;
    }
    catch (Exception)
    {
      return null;
    }
  }

  /// <summary>
  /// Example: 750 ms prints as "0.750sec", independent of the current culture.
  /// </summary>
  private static string Print(TimeSpan span) => span.TotalSeconds.ToString("0.000", CultureInfo.InvariantCulture) + "sec";

  private record SuppressReasonsUnionLifetime(int Count, LifetimeDefinition Definition)
  {
    /// <summary>
    /// Redeclared as settable so the bracket can change the count in place.
    /// </summary>
    public int Count { get; set; } = Count;
  }
}
