// Stand-in for the vendor platform's PerformanceThresholds: the sizes above which a feature skips a file (none here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.PerformanceThreshold
{
  [SolutionComponent]
  public class PerformanceThresholds
  {
  }
}
