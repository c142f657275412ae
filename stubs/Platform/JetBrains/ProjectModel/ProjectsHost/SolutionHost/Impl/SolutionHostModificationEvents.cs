// Stand-in for the vendor platform's SolutionHostModificationEvents: whether the solution host is
// renaming items of the solution (their project model changes then are no other change).
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public sealed class SolutionHostModificationEvents
  {
    public IViewableProperty<bool> Renaming { get; } = new ViewableProperty<bool>(false);
  }
}
