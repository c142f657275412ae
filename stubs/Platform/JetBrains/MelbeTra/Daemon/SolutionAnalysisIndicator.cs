// Stand-in for the vendor platform's indicator of the solution-wide analysis (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon
{
  [SolutionComponent]
  public class SolutionAnalysisIndicator : ISolutionAnalysisIndicator
  {
  }
}
