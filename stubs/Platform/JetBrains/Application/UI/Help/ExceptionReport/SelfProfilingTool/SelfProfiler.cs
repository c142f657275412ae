// Stand-in for the vendor platform's SelfProfiler: one run of profiling the process itself, until
// it is told to stop, with the snapshot saved by the tool. The profiling engine is native and not
// here: a run reports that it failed, and no snapshot is saved.
using System;
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool
{
  public abstract class SelfProfiler
  {
    public enum SelfProfilingSnapshotKind
    {
      ThreadSampling,
      Tracing,
      Timeline
    }

    private readonly ILogger myLogger;
    private readonly ISelfProfilingTool myTool;

    protected SelfProfiler(ILogger logger, ISelfProfilingTool selfProfilingTool)
    {
      myLogger = logger;
      myTool = selfProfilingTool;
    }

    public Task CollectProfilingSnapshotAsync(Lifetime lifetime, SelfProfilingSnapshotKind kind) =>
      StartBackgroundTaskAsync(lifetime, () =>
      {
        Initialized(lifetime);
        myLogger.Warn($"Self-profiling ({kind}) needs the native profiling engine, which is not here; no snapshot is saved to {myTool.SnapshotsFolder}");
        ProfilingStatus(lifetime, SelfProfilingStatus.Failed);
        Failed(lifetime);
        return Task.CompletedTask;
      });

    protected abstract Task StartBackgroundTaskAsync(Lifetime lifetime, Func<Task> action);
    protected abstract void Initialized(Lifetime lifetime);
    protected abstract void Failed(Lifetime lifetime);
    protected abstract void ProfilingStatus(Lifetime lifetime, SelfProfilingStatus status, string result = null);
    protected abstract WriteOnceProperty<bool> GetStoppedProperty();
  }
}
