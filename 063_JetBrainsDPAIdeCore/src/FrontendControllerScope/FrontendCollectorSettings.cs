using DPA.Core.DataCollector;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;

namespace JetBrains.DPA.Ide.Core.FrontendControllerScope
{
  /// <summary>Gives the backend the IDE's collector settings: the collector's mode, and whether large snapshots are limited.</summary>
  public class FrontendCollectorSettings
  {
    public FrontendCollectorSettings(ICollectorSettings settings, ICollectorControllerMode mode, DpaProtocolSolution solution,
      DpaBackendProtocolScheduler scheduler, Lifetime lifetime)
    {
      scheduler.Queue(() => solution.CollectorControllerMode.Value = mode.Mode);
      settings.LimitSnapshotSize.Advise(lifetime, limit => scheduler.Queue(() => solution.LimitSnapshotSize.Value = limit));
    }
  }
}
