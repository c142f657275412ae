// Stand-in for the vendor platform's DaemonBase: the daemon of a solution.
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon
{
  public static class DaemonBase
  {
    public static IDaemon GetInstance(ISolution solution) => solution.GetComponent<IDaemon>();
  }
}
