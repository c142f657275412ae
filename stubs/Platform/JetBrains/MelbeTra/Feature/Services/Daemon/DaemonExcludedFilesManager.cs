// Stand-in for the vendor platform's DaemonExcludedFilesManager: the files that the daemon does not analyse (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [SolutionComponent]
  public class DaemonExcludedFilesManager
  {
  }
}
