// Stand-in for the vendor platform's SolutionAnalysisService: the solution-wide analysis (a host: it
// analyses nothing of its own here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon
{
  [SolutionComponent]
  public class SolutionAnalysisService
  {
    public JetBrains.MelbeTra.Daemon.UsageChecking.IUsageChecker UsageChecker => null;
  }
}
