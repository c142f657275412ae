// Stand-in for the vendor platform's NuGetListener, which tells when the IDE's NuGet support has
// loaded the solution's NuGet projects; the stand-in's solution manager has them as soon as the
// solution is open, so it has loaded when it is created.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.NuGet.Restoring
{
  [SolutionComponent]
  public class NuGetListener
  {
    public IViewableProperty<bool> IsLoaded { get; } = new ViewableProperty<bool>(true);
  }
}
