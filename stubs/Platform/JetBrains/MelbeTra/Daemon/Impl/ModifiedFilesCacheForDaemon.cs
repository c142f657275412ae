// Stand-in for the vendor platform's ModifiedFilesCacheForDaemon: the files changed since the daemon last ran (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class ModifiedFilesCacheForDaemon
  {
  }
}
