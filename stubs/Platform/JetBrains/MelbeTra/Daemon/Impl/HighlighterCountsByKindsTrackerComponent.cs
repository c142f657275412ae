// Stand-in for the vendor platform's HighlighterCountsByKindsTrackerComponent: the count of highlighters of each kind (a host).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl
{
  [SolutionComponent]
  public class HighlighterCountsByKindsTrackerComponent
  {
  }
}
