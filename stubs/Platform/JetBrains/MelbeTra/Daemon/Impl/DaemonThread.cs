// Stand-in for the vendor platform's DaemonThread: the thread on which the analysis runs (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class DaemonThread : IDaemonThread
  {
  }
}
