// Stand-in for the vendor platform's ReasonsToDelayBuildStart: why builds cannot start yet (while
// there is any reason, the solution builder is not ready).
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  [SolutionComponent]
  public class ReasonsToDelayBuildStart
  {
    public ViewableSet<string> Reasons { get; } = new ViewableSet<string>();
  }
}
