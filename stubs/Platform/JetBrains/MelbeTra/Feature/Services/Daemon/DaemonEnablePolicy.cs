// Stand-in for the vendor platform's DaemonEnablePolicy: whether the daemon runs for a file (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [SolutionComponent]
  public class DaemonEnablePolicy
  {
  }
}
