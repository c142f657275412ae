// Stand-in for the vendor platform's CollectUsagesStage: the daemon stage that collects the usages of the declared elements (a stage that other stages order against; the analysis is not here).
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.UsageChecking
{
  [DaemonStage]
  public class CollectUsagesStage : IDaemonStage
  {
  }
}
