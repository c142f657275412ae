/*
 * Starts a time-limited thread-sampling profile of the backend when the watchdog reports that the
 * primary thread has been unresponsive for at least the configured delay, and writes the snapshots
 * to a BackendSnapshots folder in the logs directory. The watchdog calls
 * PrimaryThreadDoesNotRespondWithin repeatedly while the thread hangs and PrimaryThreadResponded
 * once it recovers. A flag and two SequentialLifetimes limit this to one collection per hang, and
 * no new one starts while the previous snapshot task is still alive. The request lifetime stops
 * the sampling, and the profiling lifetime ends when the snapshot task completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Threading.Tasks;
using Logger = JetBrains.Util.Logging.Logger;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[ShellComponent(Instantiation.DemandAnyThreadUnsafe)]
public class RiderPrimaryThreadWatchdogSelfProfiler : RiderWatchdogListenerBase, IRiderPrimaryThreadWatchdogListener
{
  /// <summary>
  /// False when sampling is turned off in settings or when the logs environment variable was
  /// missing at construction, which leaves the folder empty.
  /// </summary>
  public bool IsEnabled => myIsAllowed.Value && myFolder.IsNotEmpty;

  private readonly ILogger myLogger;
  private readonly IThreading myThreading;
  private readonly FileSystemPath myFolder;
  private readonly IProperty<bool> myIsAllowed;
  private readonly IProperty<TimeSpan> myDeltaProperty;
  private readonly IProperty<TimeSpan> myDurationProperty;
  private readonly SelfProfilingTool mySelfProfilingTool;
  /// <summary>
  /// Set when a collection starts for the current hang and cleared by PrimaryThreadResponded, so
  /// repeated callbacks during one hang start nothing more.
  /// </summary>
  private bool myIsNotNeedToCollect;
  /// <summary>
  /// The current request lifetime ends when the primary thread responds, and its child, bounded by
  /// SamplingDuration, drives the profiler's stopped property.
  /// </summary>
  private readonly SequentialLifetimes myRequestLifetimes;
  /// <summary>
  /// Stays alive from the start of a collection until its snapshot task finishes, so it works as a
  /// busy marker.
  /// </summary>
  private readonly SequentialLifetimes myProfilingLifetimes;

  public RiderPrimaryThreadWatchdogSelfProfiler(Lifetime lifetime, ILogger logger, ISettingsStore settingsStore, IThreading threading)
    : base(lifetime, settingsStore)
  {
    myLogger = logger;
    myThreading = threading;

    myIsAllowed = GetBindProperty((RiderPrimaryThreadWatchdogSettings key) => key.IsAutomaticThreadSamplingCollectionAllowed);
    // Both delays are read as seconds, and each defaults to 60 in the settings class.
    myDeltaProperty = GetSecondsTimeoutProperty((RiderPrimaryThreadWatchdogSettings key) => key.CollectSamplingDelay);
    myDurationProperty = GetSecondsTimeoutProperty((RiderPrimaryThreadWatchdogSettings key) => key.SamplingDuration);

    myFolder = GetFolder();

    mySelfProfilingTool = new SelfProfilingTool(lifetime, new SnapshotFolderProvider(myFolder));

    myRequestLifetimes = new SequentialLifetimes(lifetime);
    myProfilingLifetimes = new SequentialLifetimes(lifetime);
  }

  public void PrimaryThreadDoesNotRespondWithin(TimeSpan delta)
  {
    // A previous snapshot task is still running, so this report is ignored.
    if (!myProfilingLifetimes.IsCurrentTerminated)
      return;

    var settingsValue = myDeltaProperty.Value;
    // With a delay of 60 s, a report of 45 s returns here, and a report of 61 s starts exactly one
    // collection until the thread responds.
    if (delta < settingsValue || myIsNotNeedToCollect)
      return;

    if (delta >= settingsValue)
    {
      myIsNotNeedToCollect = true;

      var collectingLifetime = myRequestLifetimes.Next();

      var logger = myLogger.GetSublogger("BackendAutoSelfProfiler");
      // Sampling stops when the thread responds or when the duration runs out, whichever comes
      // first; with the default 60 s, it stops at most 60 s after starting.
      var backendAutoSelfProfiler = new BackendAutoSelfProfiler(collectingLifetime.CreateTerminatedAfter(myDurationProperty.Value), logger, mySelfProfilingTool, myThreading);

      var profilingLifetime = myProfilingLifetimes.Next();

      // TaskContinuationOptions.None runs the continuation on success, failure and cancellation
      // alike, so the busy marker is always released; the task itself is not awaited.
      backendAutoSelfProfiler.CollectProfilingSnapshotAsync(profilingLifetime, SelfProfiler.SelfProfilingSnapshotKind.ThreadSampling)
        .ContinueWith(_ => myProfilingLifetimes.TerminateCurrent(), CancellationToken.None, TaskContinuationOptions.None, SynchronousScheduler.Instance)
        .NoAwait();

      myLogger.Info($"Primary thread is not responded for {delta.TotalSeconds} seconds. Collecting sampling is started");
    }
  }

  /// <summary>
  /// Ending the request lifetime stops any sampling in progress and, together with clearing the
  /// flag, re-arms collection for the next hang.
  /// </summary>
  public void PrimaryThreadResponded()
  {
    myRequestLifetimes.TerminateCurrent();
    myIsNotNeedToCollect = false;
  }

  /// <summary>
  /// Leaves the folder empty when the variable is unset, after logging an error; this keeps
  /// IsEnabled false.
  /// </summary>
  private FileSystemPath GetFolder()
  {
    var variableName = Logger.JETLOGS_DIRECTORY_ENV_VARIABLE;
    var logsDirectory = Environment.GetEnvironmentVariable(variableName);
    if (logsDirectory == null)
    {
      myLogger.Error($"{variableName} is not set");
      return FileSystemPath.Empty;
    }

    return logsDirectory.ToFileSystemPath() / "BackendSnapshots";
  }

  private sealed class SnapshotFolderProvider(FileSystemPath folder) : ISnapshotFolderProvider
  {
    public FileSystemPath GetSnapshotsFolder()
    {
      return folder;
    }
  }

  /// <summary>
  /// A profiler whose stop signal comes only from the lifetime given at construction; it ignores
  /// the status callbacks and runs its background work at immediate priority.
  /// </summary>
  private sealed class BackendAutoSelfProfiler : SelfProfiler
  {
    private readonly IThreading myThreading;
    private readonly LocalStopwatch myStopwatch;
    private readonly WriteOnceProperty<bool> myStopped;

    public BackendAutoSelfProfiler(Lifetime lifetime, ILogger logger, ISelfProfilingTool selfProfilingTool, IThreading threading)
      : base(logger, selfProfilingTool)
    {
      myThreading = threading;
      myStopwatch = LocalStopwatch.StartNew();
      myStopped = new WriteOnceProperty<bool>();

      // If the lifetime has already ended, registration fails and the profiler is marked stopped
      // at once; SetIfEmpty makes a second set harmless.
      var successful = lifetime.TryOnTermination(() => myStopped.SetIfEmpty(true));
      if (!successful)
      {
        myStopped.SetIfEmpty(true);
      }
    }

    protected override Task StartBackgroundTaskAsync(Lifetime lifetime, Func<Task> action)
    {
      return myThreading.Tasks.StartNew(lifetime, TaskHost.DefaultScheduling,
        TaskPriority.Immediate, action);
    }

    protected override void Initialized(Lifetime lifetime)
    {
      // Do nothing
    }

    protected override void Failed(Lifetime lifetime)
    {
      // Do nothing
    }

    protected override void ProfilingStatus(Lifetime lifetime, SelfProfilingStatus status, string result = null)
    {
      // Do nothing
    }

    protected override WriteOnceProperty<bool> GetStoppedProperty()
    {
      return myStopped;
    }
  }
}
