// Stand-in for the vendor platform's DaemonEnablePolicy: whether the daemon runs for a file (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class DaemonEnablePolicy
  {
    /// <summary>Whether the solution-wide analysis covers the file (this host runs none).</summary>
    public bool IsSwaEnabled(JetBrains.MelbeTra.Psi.IPsiSourceFile file) => false;
  }
}
