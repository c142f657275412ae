// Stand-in for the vendor platform's SolutionAnalysisService: the solution-wide analysis (a host: it
// analyses nothing of its own here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon
{
  [SolutionComponent]
  public class SolutionAnalysisService
  {
  }
}
